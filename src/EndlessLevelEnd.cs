/*
 * Ends an Endless run once the static lives count, reset to 4 in Start, reaches zero. It then
 * shows the win popup with the final ScoreSystem score, counts the play, shows an ad, saves and
 * submits a new best, and pauses everything. It also handles the end-screen buttons and closes the
 * score popup on Escape.
 */
using UnityEngine;

public class EndlessLevelEnd : MonoBehaviour {
	
	public static int lifes;
	public static bool isPoped;
	
	public GameObject LifesLeftSign;
	public bool isScorePoped;
	
	public static bool isEndless;
	
	public static Config config = new Config();	
	
	// Use this for initialization
	void Start () {
		DalrilinAd.ShowBanner(DalrilinAd.Anchor.Top);
		isScorePoped = false;
		lifes = config.lifes;
		isPoped = false;
		LifesLeftSign = GameObject.Find("Bars/InfoBar/Lifes/LifesLeft");
		isEndless = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		CheckLevelEnd();
		CheckButtons();
		if(isScorePoped && Input.GetKeyDown(KeyCode.Escape)){
			Game.Prototypes.PopUps.ScorePop.animation.Play("PopOutAnimation");
			isScorePoped = false;
		}
	}
	
	public static void setLifes(){
		// While lives is 4 this hides Heart4; at 0 or below nothing is hidden.
		if(lifes > 0 ){
			Game.Prototypes.BalloonStuff.Bar.FindChild("Lifes/Heart"+lifes.ToString()).SetActive(false);
		}		
	}

	
	public void CheckLevelEnd(){
		
		// Unlike Danger Zone, the run ends when lives reach 0, not below it. isPoped keeps this
		// from running twice.
		if( lifes <= 0 && !isPoped){
			DalrilinAudio.Play("Win");
			
			DalrilinAd.HideBanner();
			Game.Prototypes.BalloonStuff.PauseOverlay.SetActive(true);
			Game.Prototypes.PopUps.TimeAttackWinPop.animation.Play("PopInAnimation");
			
			
			CountingTextBehaviour.Attach(Game.Prototypes.PopUps.TimeAttackWinPop.FindChild("ScoreCount"),0,string.Empty,0,ScoreSystem.score + 1,1.5f);
			
			isPoped = true;
			
			DalrilinPrefs.I["TimePlayed",0] += 1;
			
			Game.ShowAd();
			
			if (ScoreSystem.score > DalrilinPrefs.I["EndlessGameScore",0]) {
				DalrilinPrefs.B["EndlessSync"] = false;
				DalrilinPrefs.I["EndlessGameScore"]= ScoreSystem.score;
				Dalrilin.instance.StartCoroutine(Main.RequestSubmit());
			}
			
			
			DalrilinBehaviour.PauseAll();
			
		}
		
		
	}
	
	public void CheckButtons(){
		if(Input.GetMouseButtonUp(0)){
					var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit)){
						// Both Replay and the main menu button zero ScoreSystem.score before
						// loading, because it is static and would otherwise carry over into the
						// next run.
						if(hit.transform.gameObject.name == "Replay"){
							ScoreSystem.score = 0;
							Main.Load("Endless");
							}
						if(hit.transform.gameObject.name == "WinMainMenuButton"){
							ScoreSystem.score = 0;
							Main.Load("Menu");
							}
						if(hit.transform.gameObject.name == "WinScoreButton")
						{
							DalrilinAd.HideIABMRect();
							Score.RefreshScore();
							isScorePoped = true;
							Game.Prototypes.PopUps.ScorePop.animation.Play("PopInAnimation");
							}
						if(hit.transform.gameObject.name == "ScoreBackButton")
						{
							Game.Prototypes.PopUps.ScorePop.animation.Play("PopOutAnimation");
							isScorePoped = false;
						}
							
						}
					}
	}
	
	
	public class Config{
		public int lifes = 4;
	}
}
