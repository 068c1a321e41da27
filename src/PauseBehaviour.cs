/*
 * Handles pausing from the pause button, the Escape key and the app being suspended, plus the
 * popup's Replay, main-menu and Resume buttons. Every path that pauses first checks that none of
 * the three end flags is set (LevelEnd, EndlessLevelEnd, DangerZoneLevelEnd). It then sets the
 * static isPaused, shows the overlay and popup, and calls PauseAll. Resume undoes each of these
 * steps, and LevelEnd reads isPaused to stop its clock.
 */
using UnityEngine;

public class PauseBehaviour : MonoBehaviour {

	public static bool isPaused;
	// Use this for initialization
	void Start () {
		isPaused = false;
		// The end flags are static, so an earlier round of another mode would still refuse the pause.
		LevelEnd.isPoped = EndlessLevelEnd.isPoped = DangerZoneLevelEnd.isLevelEnd = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		CheckPauseButtons();
		CheckKeyboardButtons();
	}

	public void CheckPauseButtons(){
		// Buttons are identified by the name of the object hit by a ray from the mouse-release
		// point.
		if(Input.GetMouseButtonUp(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit)) {

				// Replay loads the endless scene in endless mode and the time-attack scene otherwise.
				if(hit.transform.gameObject.name == "Replay" && Application.loadedLevelName == "Endless"){
					ScoreSystem.score = 0;
					Main.Load("Endless");
				}
				else if(hit.transform.gameObject.name == "Replay"){
					ScoreSystem.score = 0;
					Main.Load("Game");
				}
				// The main-menu button leaves the score as it is, while Replay clears it first.
				if(hit.transform.gameObject.name == "PauseMainMenuButton"){
					Main.Load("Menu");
				}
				if(hit.transform.gameObject.name == "Resume"){
					isPaused = false;
					Game.Prototypes.BalloonStuff.PauseOverlay.SetActive(false);
					Game.Prototypes.PopUps.PausePop.animation.Play("PopOutAnimation");
					DalrilinBehaviour.ResumeAll();
				}
				if(hit.transform.gameObject.name == "PauseButton"){
					if(!LevelEnd.isPoped && !EndlessLevelEnd.isPoped && !DangerZoneLevelEnd.isLevelEnd){
						isPaused = true;
						Game.Prototypes.BalloonStuff.PauseOverlay.SetActive(true);
						Game.Prototypes.PopUps.PausePop.animation.Play("PopInAnimation");
						DalrilinBehaviour.PauseAll();
					}

				}

			}
		}
	}

	public void CheckKeyboardButtons(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape while paused leaves for the menu. Otherwise it pauses, unless a round has
			// already ended.
			if(isPaused){
				Main.Load("Menu");
			}
			if(isPaused == false && LevelEnd.isPoped == false && 
			   EndlessLevelEnd.isPoped == false && DangerZoneLevelEnd.isLevelEnd == false){
				isPaused = true;
				Game.Prototypes.BalloonStuff.PauseOverlay.SetActive(true);
				Game.Prototypes.PopUps.PausePop.animation.Play("PopInAnimation");
				DalrilinBehaviour.PauseAll();
			}

		}
	}


	/// <summary>
	/// suspendPause is true when the app goes to the background, so the game comes back already
	/// paused.
	/// </summary>
	void OnApplicationPause(bool suspendPause){
		if(suspendPause){
			Debug.Log(DangerZoneLevelEnd.isLevelEnd);
			if(isPaused == false && LevelEnd.isPoped == false && 
			   EndlessLevelEnd.isPoped == false && DangerZoneLevelEnd.isLevelEnd == false){
				isPaused = true;
				Game.Prototypes.BalloonStuff.PauseOverlay.SetActive(true);
				Game.Prototypes.PopUps.PausePop.animation.Play("PopInAnimation");
				DalrilinBehaviour.PauseAll();
			}
		}
	}
}
