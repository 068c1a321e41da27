/*
 * Holds static references to scene objects, which the other scripts reach through Game.Prototypes
 * instead of searching the scene themselves. Awake looks each object up by its hierarchy path,
 * hides the pause overlay and the floating-text template, and seeds the stored TimePlayed count on
 * first play. ShowAd shows one ad on every call and adds an interstitial when TimePlayed is a
 * multiple of three.
 */
using UnityEngine;

public class Game : MonoBehaviour {

	

	/// <summary>
	/// These fields are only filled in Game.Awake, so any script that reads them depends on that
	/// Awake having run.
	/// </summary>
	public static class Prototypes{

		public static class BalloonStuff{
			
			public static GameObject MainBalloon;
			public static GameObject RemainingTime;
			public static GameObject Score;
			public static GameObject Bar;
			public static GameObject PauseOverlay;
			public static GameObject Rays;
			public static GameObject clonedText;
			public static GameObject Particles;
			public static GameObject Hills;
			public static FloatingText clonedFloatText;

		}

		public static class PopUps{

			public static GameObject TimeAttackWinPop;
			public static GameObject PausePop;
			public static GameObject ScorePop;
		}
	}

	/// <summary>
	/// On first play TimePlayed is seeded to 1. LevelEnd adds one for each finished round.
	/// </summary>
	void Awake(){
		if(Dalrilin.IsFirstPlay()){
			DalrilinPrefs.I["TimePlayed", 0] = 1;
		}
		


		Game.Prototypes.BalloonStuff.MainBalloon = GameObject.Find("Balloon");
		Game.Prototypes.BalloonStuff.RemainingTime = GameObject.Find("Bars/InfoBar/Time/TimeText");
		Game.Prototypes.PopUps.TimeAttackWinPop = GameObject.Find("PopUps/WinPop");
		Game.Prototypes.PopUps.PausePop = GameObject.Find("PopUps/PausePop");
		Game.Prototypes.PopUps.ScorePop = GameObject.Find("ScorePop");
		Game.Prototypes.BalloonStuff.Score = GameObject.Find ("Bars/InfoBar/ScoreText");
		Game.Prototypes.BalloonStuff.Bar = GameObject.Find ("Bars/InfoBar");
		Game.Prototypes.BalloonStuff.Rays = GameObject.Find ("Background/Rays");
		Game.Prototypes.BalloonStuff.Hills = GameObject.Find ("Background/HillsFrozen");
		Game.Prototypes.BalloonStuff.Particles = GameObject.Find ("Particles");
		Game.Prototypes.BalloonStuff.PauseOverlay = GameObject.Find ("PauseOverlay");
		// Pause and level-end code later turn this overlay back on.
		Game.Prototypes.BalloonStuff.PauseOverlay.SetActive(false);
		
		// clonedFloatText stays a disabled template. PopTextBehaviour clones it and enables each
		// clone for every pop label.
		Game.Prototypes.BalloonStuff.clonedFloatText = FloatingText.Find("PopText");
		Game.Prototypes.BalloonStuff.clonedFloatText.enabled = false;
	}

	public static void ShowAd()
	{
		DalrilinAd.ShowIABMRect();

		// TimePlayed values of 3, 6 or 9 also show the interstitial, while values of 1, 2 or 4
		// show only the ShowIABMRect ad.
		if(DalrilinPrefs.I["TimePlayed", 0]%3 == 0)
		{
			DalrilinAd.ShowInterstitial();
		}
	}

	
}
