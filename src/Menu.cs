/*
 * Finds the menu's shared scene objects each time this scene loads and stores them in static
 * fields that ButtonSelection reads. It hides the back button and overlay until a pop-up opens. It
 * also logs a boot event once per run and shows a top banner except on first play.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	
	public static class Prototypes {
		public static class Buttons {
			public static GameObject PlayButton;
			public static GameObject OptionsButton;
			public static GameObject PlayBackButton;
		}
		
		public static class PopUps {
			public static GameObject PlayPop;
			public static GameObject OptionsPop;
			public static GameObject ScoresPop;
			public static GameObject InfoPop;
		}
		
		public static class MenuStuff {
			public static GameObject MenuOverlay;
		}
	}

	/// <summary>
	/// Static, so it survives Menu reloads and the boot event is logged only once.
	/// </summary>
	private static bool bootup;
	
	void Awake () {
		
		if(!bootup){
			DalrilinAnalytics.Log("Bootup",null);
			bootup = true;
		}
		
		Prototypes.Buttons.PlayButton = GameObject.Find("/Buttons/PlayButton");
		Prototypes.Buttons.OptionsButton = GameObject.Find("/Buttons/OptionsButton");
		Prototypes.Buttons.PlayBackButton = GameObject.Find("Buttons/PlayBackButton");
		// GameObject.Find skips inactive objects, so each object is found before it is
		// deactivated.
		Prototypes.Buttons.PlayBackButton.SetActive(false);
		Prototypes.PopUps.PlayPop = GameObject.Find ("PopUps/PlayPop");
		Prototypes.PopUps.OptionsPop = GameObject.Find ("PopUps/OptionsPop");
		Prototypes.PopUps.ScoresPop = GameObject.Find ("ScorePop");
		Prototypes.PopUps.InfoPop = GameObject.Find ("PopUps/InfoPop");
		Prototypes.MenuStuff.MenuOverlay = GameObject.Find ("MenuOverlay");
		Prototypes.MenuStuff.MenuOverlay.SetActive(false);
		
	}
	
	void Start () {
		if(Dalrilin.IsFirstPlay() == false){
			DalrilinAd.ShowBanner(DalrilinAd.Anchor.Top);
		}
		

		
	}
}
