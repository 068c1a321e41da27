/*
 * Runs the time-attack round. Update counts down config.TimeAttackTime unless the game is paused
 * or a freeze is running, redraws the clock, flags the boss with ten seconds left and checks for
 * the end on every frame. The end fires when BalloonSpawn.allBalloons is empty. It shows the win
 * popup with a counting score, raises the stored play count, shows ads, stores and submits a new
 * best score, and pauses everything. The static isPoped flag keeps the end from firing twice and
 * also makes PauseBehaviour refuse to pause.
 */
using UnityEngine;

public class LevelEnd : MonoBehaviour {

	public class Config {
		public int TimeAttackTime = 60;
	}
	public static Config config = new Config();

	public float time;
	public static bool isPoped;
	public bool isScorePoped;
	public bool bossSpawned;

	public static bool timeLevelEnd;

	// Use this for initialization
	void Start () {
		DalrilinAd.ShowBanner(DalrilinAd.Anchor.Top);
		isScorePoped = false;
		timeLevelEnd = false;
		time = config.TimeAttackTime;
		isPoped = false;
		bossSpawned = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The clock stops while paused and while startFreeze is set, so a freeze adds playing
		// time.
		if(!PauseBehaviour.isPaused && !FreezeBehaviour.startFreeze){
			time-=Time.deltaTime;
		}
		


		// The display stops updating once time goes negative, so it keeps the last value drawn.
		if(time>=0){
			setTimer();
		}

		if (time<=0){
			timeLevelEnd = true;
		}

		// Raises BalloonSpawn.isBossSpawned when ten seconds remain, and the instance flag
		// bossSpawned keeps it from being raised again.
		if(time<=10 && bossSpawned == false){
			BalloonSpawn.isBossSpawned = true;
			bossSpawned = true;
		}

		CheckLevelEnd();
		CheckButtons();

		// Escape closes the score popup while it is open.
		if(isScorePoped && Input.GetKeyDown(KeyCode.Escape)){
			Game.Prototypes.PopUps.ScorePop.animation.Play("PopOutAnimation");
			isScorePoped = false;
		}

	}

	public void setTimer(){
		// For a time of 75.4 s, RoundToInt(1.2567 - 0.5) gives 1 minute and (int)75.4 % 60 gives
		// 15 seconds, shown as "1:15". Seconds under 10 get a leading zero, as in "1:05".
		int minutes   = Mathf.RoundToInt(time / 60 - 0.5f);
		int seconds = (int)time %60;
		if(seconds<10){
			Game.Prototypes.BalloonStuff.RemainingTime.GetComponent<exSpriteFont>().text = minutes.ToString()+":0"+seconds.ToString();
			Game.Prototypes.BalloonStuff.RemainingTime.GetComponent<exSpriteFont>().Commit();
		}
		else{
			Game.Prototypes.BalloonStuff.RemainingTime.GetComponent<exSpriteFont>().text = minutes.ToString()+":"+seconds.ToString();
			Game.Prototypes.BalloonStuff.RemainingTime.GetComponent<exSpriteFont>().Commit();
		}
	}


	public void CheckLevelEnd(){
		// isPoped limits this block to one run, even though the list stays empty on later frames.
		if(BalloonSpawn.allBalloons.Count == 0 && isPoped == false){
			DalrilinAudio.Play("Win");
			DalrilinAd.HideBanner();
			Game.Prototypes.BalloonStuff.PauseOverlay.SetActive(true);
			Game.Prototypes.PopUps.TimeAttackWinPop.animation.Play("PopInAnimation");
			// Scores of 10000 and above get the score counter scaled to 0.7.
			if(ScoreSystem.score >= 10000){
				Game.Prototypes.PopUps.TimeAttackWinPop.FindChild("ScoreCount").transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			}
			if(ScoreSystem.score != 0)
			{
				CountingTextBehaviour.Attach(Game.Prototypes.PopUps.TimeAttackWinPop.FindChild("ScoreCount"), 0, string.Empty, 0, ScoreSystem.score + 1, 1.5f);
			}
			else
			{
				CountingTextBehaviour.Attach(Game.Prototypes.PopUps.TimeAttackWinPop.FindChild("ScoreCount"), 0, string.Empty, 0, ScoreSystem.score, 1.5f);
			}
			isPoped = true;
			// TimePlayed is raised before Game.ShowAd, so the interstitial check counts this
			// round.
			DalrilinPrefs.I["TimePlayed", 0] += 1;
			Game.ShowAd();
		
			// A new best score clears TimeAttackSync, then stores the score and starts the submit
			// coroutine.
			if(ScoreSystem.score > DalrilinPrefs.I["TimeAttackScore", 0]){	
				DalrilinPrefs.B["TimeAttackSync", false] = false;
				DalrilinPrefs.I["TimeAttackScore", 0] = ScoreSystem.score;
				Dalrilin.instance.StartCoroutine(Main.RequestSubmit());
			} 
			
			DalrilinBehaviour.PauseAll();
			
		}
	}

	public void CheckButtons(){
		// Buttons are identified by raycasting the mouse-release point and matching the name of
		// the object hit. Replay and the main-menu button both reset the static score first.
		if(Input.GetMouseButtonUp(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit)) {
				if(hit.transform.gameObject.name == "Replay"){
					ScoreSystem.score = 0;
					Main.Load("Game");
				}
				if(hit.transform.gameObject.name == "WinMainMenuButton"){
					ScoreSystem.score = 0;
					Main.Load("Menu");
				}	

				if(hit.transform.gameObject.name == "WinScoreButton"){
					DalrilinAd.HideIABMRect();
					isScorePoped = true;
					Score.RefreshScore();
					Game.Prototypes.PopUps.ScorePop.animation.Play("PopInAnimation");
				}
				if(hit.transform.gameObject.name == "ScoreBackButton"){
					Game.Prototypes.PopUps.ScorePop.animation.Play("PopOutAnimation");
					isScorePoped = false;
				}
			}
		}
	}


}
