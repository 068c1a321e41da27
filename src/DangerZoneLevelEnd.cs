/*
 * Tracks Danger Zone lives and ends the run. Popped bombs take lives, and once lives fall below
 * zero the win popup, ad, high-score save and global pause run once. It also handles the
 * end-screen buttons and closes the score popup on Escape.
 */
using UnityEngine;

public class DangerZoneLevelEnd : MonoBehaviour {
	
	public bool isPoped;
	public static bool isLevelEnd;
	public static int lifes;
	public bool isScorePoped;
	
	public static Config config = new Config();	
	
	// Use this for initialization
	void Start () {
		DalrilinAd.ShowBanner(DalrilinAd.Anchor.Top);
		isLevelEnd = false;
		isPoped = false;
		isScorePoped = false;
		
		lifes = config.lifes;
	}
	
	// Update is called once per frame
	void Update () {
		CheckLifes();
		CheckLevelEnd();
		CheckButtons();
		if(isScorePoped && Input.GetKeyDown(KeyCode.Escape)){
			Game.Prototypes.PopUps.ScorePop.animation.Play("PopOutAnimation");
			isScorePoped = false;
		}
	}
	
	public void CheckLevelEnd(){
		
		if(isLevelEnd && !isPoped){
			
			DalrilinAudio.Play("Win");
			
			DalrilinAd.HideBanner();
			Game.Prototypes.BalloonStuff.PauseOverlay.SetActive(true);
			Game.Prototypes.PopUps.TimeAttackWinPop.animation.Play("PopInAnimation");
			
			// Scores of 10000 and above are drawn at 0.7 scale.
			if(DangerZoneScoreSystem.score >= 10000){
				Game.Prototypes.PopUps.TimeAttackWinPop.FindChild("ScoreCount").transform.localScale = new Vector3(0.7f,0.7f,1);
				
			}
			
			CountingTextBehaviour.Attach(Game.Prototypes.PopUps.TimeAttackWinPop.FindChild("ScoreCount"),0,string.Empty,0,DangerZoneScoreSystem.score + 1,1.5f);
			
			isPoped = true;
			// Counts every finished run.
			DalrilinPrefs.I["TimePlayed",0] += 1;
			
			Game.ShowAd();
			
			//New High Score
			if (DangerZoneScoreSystem.score > DalrilinPrefs.I["DangerZoneScore", 0])
			{
				DalrilinPrefs.I["DangerZoneScore", 0]= DangerZoneScoreSystem.score;
				DalrilinPrefs.B["DangerZoneSync"] = false;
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
						if(hit.transform.gameObject.name == "Replay"){
							DangerZoneScoreSystem.score = 0;
							Main.Load("DangerZone");
							}
						if(hit.transform.gameObject.name == "WinMainMenuButton"){
							Main.Load("Menu");
							}
						if(hit.transform.gameObject.name == "WinScoreButton")
						{
							DalrilinAd.HideIABMRect();
							Score.RefreshScore();
							Game.Prototypes.PopUps.ScorePop.animation.Play("PopInAnimation");
							isScorePoped = true;
							}
						if(hit.transform.gameObject.name == "ScoreBackButton")
						{
							Game.Prototypes.PopUps.ScorePop.animation.Play("PopOutAnimation");
							isScorePoped = false;
						}
							
						}
					}
	}
	
	
	/// <summary>
	/// Hides the heart for the current count before decrementing. With 3 lives, the bombs hide
	/// Heart3, Heart2 and Heart1; the fourth takes lives to -1, which CheckLifes turns into the
	/// level end.
	/// </summary>
	public static void TakeLife()
	{
		setLifes();
		lifes--;
	}
	
	public void CheckLifes()
	{
		// The check is strictly below zero, so the run survives reaching 0 lives.
		if(lifes < 0){
			isLevelEnd = true;
		}
	}
	
	
	public static void setLifes(){
		if(lifes > 0){
			Game.Prototypes.BalloonStuff.Bar.FindChild("Lifes/Heart"+lifes.ToString()).SetActive(false);
		}
	}
	
	public class Config{
		public int lifes = 3;
	}
}
