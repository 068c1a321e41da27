/*
 * Toggles sound or music from an options button. State 0 means on and 1 means off; the state is
 * saved under the object's own name, shown by the sprite and the child label, and mirrored into
 * the Setting Sound or Setting Music flag. Turning music off destroys Main.music, and turning it
 * on starts a new persistent track.
 */
using UnityEngine;

public class SoundMusicButtonsBehaviour : MonoBehaviour {
	int state;
	bool jumpFrame;
	
	void Awake () {
		// First play resets both saved toggles to 0 (on), matching the settings Main.Awake turns
		// on.
		if(Dalrilin.IsFirstPlay()){ 
			state = 0; 
			if(gameObject.name == "MusicButtonOptions") DalrilinPrefs.I["MusicButtonOptions",0] = 0;
			if(gameObject.name == "SoundButtonOptions") DalrilinPrefs.I["SoundButtonOptions",0] = 0;
		}
	}
	
	void Start () {
		state = 0;
		
		state = DalrilinPrefs.I[gameObject.name, 0];
		
		jumpFrame = false;
		
		if(state == 0){
			gameObject.SetSprite("On", false);
			gameObject.GetComponent<exSprite>().Commit();
			gameObject.GetChild(0).GetComponent<exSpriteFont>().text = "On";
			gameObject.GetChild(0).GetComponent<exSpriteFont>().Commit();
		} else {
			gameObject.SetSprite("Off", false);
			gameObject.GetComponent<exSprite>().Commit();
			gameObject.GetChild(0).GetComponent<exSpriteFont>().text = "Off";
			gameObject.GetChild(0).GetComponent<exSpriteFont>().Commit();
			}
	}
	
	void Update () {
		SetState();
	}
	
	public void SetState() {
		if(Input.GetMouseButtonUp(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)) { 
				if(hit.transform.gameObject == gameObject){
					if(state == 0){
						gameObject.GetChild(0).GetComponent<exSpriteFont>().text = "Off";
						gameObject.GetChild(0).GetComponent<exSpriteFont>().Commit();
						gameObject.SetSprite("Off", false);
						gameObject.GetComponent<exSprite>().Commit();
						state = 1;
						DalrilinPrefs.I[gameObject.name, 0] = 1;
						// The two blocks are sequential ifs, so without this flag a click at state
						// 0 would set 1 and then flip straight back to 0. jumpFrame skips the
						// second block for that click and is reset below.
						jumpFrame = true;
						if(gameObject.name == "SoundButtonOptions")DalrilinPrefs.B["Setting Sound", false] = false;
						if(gameObject.name == "MusicButtonOptions"){
							DalrilinPrefs.B["Setting Music", false] = false;
							Destroy(Main.music);
						}
					}
					if(state == 1 && jumpFrame == false){
						gameObject.GetChild(0).GetComponent<exSpriteFont>().text = "On";
						gameObject.GetChild(0).GetComponent<exSpriteFont>().Commit();
						gameObject.SetSprite("On", false);
						gameObject.GetComponent<exSprite>().Commit();
						state = 0;
						DalrilinPrefs.I[gameObject.name, 0] = 0;
						if(gameObject.name == "SoundButtonOptions") DalrilinPrefs.B["Setting Sound", false] = true;
						if(gameObject.name == "MusicButtonOptions"){
							DalrilinPrefs.B["Setting Music", false] = true;
							Main.music = DalrilinAudio.PlayMusic("Melody");
							DontDestroyOnLoad(Main.music);
						}
					}
					jumpFrame = false;
				}
			}
		}
	}
}
