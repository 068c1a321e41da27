/*
 * Runs the main menu's pointer and Escape handling. A press records the object under the pointer
 * in lastHit, and a release acts only when its raycast hits that same object, so dragging off a
 * button cancels it. Depending on the button, a release opens or closes a pop-up, logs a play
 * event and loads a mode's scene, or opens an external page. The bool fields record which pop-ups
 * are open and limit what can open next. All scene objects come from the static references that
 * Menu.Awake assigns.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonSelection : MonoBehaviour {

	/// <summary>
	/// Set while Play, Options or Scores is open, and blocks opening another of those; Info neither
	/// checks nor sets it.
	/// </summary>
	public bool isPoped;
	public bool isPlayPop;
	public bool isOptionsPop;
	public bool isScorePop;
	public bool isInfoPop;
	/// <summary>
	/// Object hit by the last press, or null if that press hit nothing; it is static, so all
	/// instances share it.
	/// </summary>
	public static GameObject lastHit;
	
	void Start () {
		isPoped = false;
		isPlayPop = false;
		isOptionsPop = false;
		isInfoPop = false;
		isScorePop = false;
	}
	
	void Update () {
		CheckMenuButtons();
		CheckKeyBoardButtons();
	}
	
	public void CheckMenuButtons() {
		if (Input.GetMouseButtonDown (0)) {
			OnClick();
		}
		
		if(Input.GetMouseButtonUp(0)){
			// A release after a press on empty space is ignored, which also keeps the lastHit.name
			// reads below away from null.
			if(lastHit == null) return;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			// Each block below needs the release hit and lastHit to be the same button, so one
			// release reaches only that button's block.
			if(Physics.Raycast(ray, out hit)){
			
				//Play PopUp
				if(hit.transform.gameObject == Menu.Prototypes.Buttons.PlayButton
				&& Menu.Prototypes.Buttons.PlayButton == lastHit
				&& isPoped == false){
					isPoped = true;
					isPlayPop = true;
					Menu.Prototypes.PopUps.PlayPop.animation.Play("PopInAnimation");
					Menu.Prototypes.Buttons.PlayBackButton.SetActive(true);
					Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(true);
				}
				
				//Back Buttton
				if(hit.transform.gameObject.name == "PlayBackButton" &&
				lastHit.name == "PlayBackButton"){
					if(isPlayPop == true){
						isPoped = false;
						isPlayPop = false;
						Menu.Prototypes.PopUps.PlayPop.animation.Play("PopOutAnimation");
						Menu.Prototypes.Buttons.PlayBackButton.SetActive(false);
						Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(false);
					}
					// With Info open over Options this is skipped and only Info closes; a second
					// Back then closes Options. This test must stay before the Info branch, which
					// clears isInfoPop.
					if(isOptionsPop == true && !isInfoPop){
						isPoped = false;
						isOptionsPop = false;
						Menu.Prototypes.PopUps.OptionsPop.animation.Play("PopOutAnimation");
						Menu.Prototypes.Buttons.PlayBackButton.SetActive(false);
						Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(false);
					}
					// Closing Info leaves isPoped, the overlay and the back button unchanged.
					if(isInfoPop == true){
						isInfoPop = false;
						Menu.Prototypes.PopUps.InfoPop.animation.Play("PopOutAnimation");
					}
					if(isScorePop == true){
						isPoped = false;
						isScorePop = false;
						Menu.Prototypes.PopUps.ScoresPop.animation.Play("PopOutAnimation");
						Menu.Prototypes.Buttons.PlayBackButton.SetActive(false);
						Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(false);
					}
				}
				
				//Time Attack Mode
				if(hit.transform.gameObject.name == "TimeAttack" && lastHit.name == "TimeAttack"){
					
					//Analytics
					Dictionary<string, string> data = new Dictionary<string, string>();
					// Each mode logs a fixed code: Time Attack 1, Endless 2, Danger Zone 3.
					data.Add("mode", "1");
					DalrilinAnalytics.Log("Play", data);
					
					Main.Load("Game");
				}
				
				//Danger Zone Mode
				if(hit.transform.gameObject.name == "DangerZone" && lastHit.name == "DangerZone"){
					
					//Analytics
					Dictionary<string, string> data = new Dictionary<string, string>();
					data.Add("mode", "3");
					DalrilinAnalytics.Log("Play", data);
					
					Main.Load("DangerZone");
				}
				
				//Endless Mode
				if(hit.transform.gameObject.name == "Endless" && lastHit.name == "Endless"){
					
					//Analytics
					Dictionary<string, string> data = new Dictionary<string, string>();
					data.Add("mode", "2");
					DalrilinAnalytics.Log("Play", data);
					
					Main.Load("Endless");
				}
				
				//Options PopUp
				if(hit.transform.gameObject == Menu.Prototypes.Buttons.OptionsButton
				&& !isPoped
				&& Menu.Prototypes.Buttons.OptionsButton == lastHit){
					isOptionsPop = true;
					isPoped = true;
					Menu.Prototypes.PopUps.OptionsPop.animation.Play("PopInAnimation");
					Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(true);
					Menu.Prototypes.Buttons.PlayBackButton.SetActive(true);
				}
				
				
				//Score PopUp
				
				if(hit.transform.gameObject.name == "ScoresButton"
				&& !isPoped
				&& lastHit.name == "ScoresButton"){
					isScorePop = true;
					isPoped = true;
					Score.RefreshScore();
					Menu.Prototypes.PopUps.ScoresPop.animation.Play("PopInAnimation");
					Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(true);
					Menu.Prototypes.Buttons.PlayBackButton.SetActive(true);
				}
				
				//How To Play
				if(hit.transform.gameObject.name == "InfoButton"
				&& lastHit.name == "InfoButton"){
					// There is no isPoped check, so Info can open over Play, Options or Scores.
					isInfoPop = true;
					Menu.Prototypes.PopUps.InfoPop.animation.Play("PopInAnimation");
					Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(true);
					Menu.Prototypes.Buttons.PlayBackButton.SetActive(true);
				}
				
				//Score Profile Back
				if(hit.transform.gameObject.name == "ScoreBackButton"
				&& isPoped
				&& lastHit.name == "ScoreBackButton"){
					isScorePop = false;
					isPoped = false;
					Menu.Prototypes.PopUps.ScoresPop.animation.Play("PopOutAnimation");
					Menu.Prototypes.Buttons.PlayBackButton.SetActive(false);
					Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(false);
				}
				
				if(hit.transform.gameObject.name == "MoreButton"
				&& lastHit.name == "MoreButton"){
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
				}
				
				
			
			}
		
		}
	}
	
	/// <summary>
	/// It rechecks the press itself, so calling it on any other frame leaves lastHit unchanged.
	/// </summary>
	public static void OnClick() {
		if (Input.GetMouseButtonDown (0)) {
			Ray aRay = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit aHit;
			if (Physics.Raycast (aRay, out aHit)) {
				lastHit = aHit.transform.gameObject;
			} else {
				lastHit = null; 
			}
		}
	}
	
	/// <summary>
	/// Order matters: the quit test reads isPoped before any close branch clears it, so one Escape
	/// either quits or closes, never both. With only Info open isPoped is false, so Escape quits.
	/// </summary>
	public void CheckKeyBoardButtons() {
		
		//Quit
		if(Input.GetKeyDown(KeyCode.Escape)
		&& isPoped == false){
			Application.Quit();
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)
		&& isPlayPop == true){
			isPlayPop = false;
			isPoped = false;
			Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(false);
			Menu.Prototypes.PopUps.PlayPop.animation.Play("PopOutAnimation");
			Menu.Prototypes.Buttons.PlayBackButton.SetActive(false);
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)
		&& isOptionsPop == true){
			isOptionsPop = false;
			isPoped = false;
			Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(false);
			Menu.Prototypes.PopUps.OptionsPop.animation.Play("PopOutAnimation");
			Menu.Prototypes.Buttons.PlayBackButton.SetActive(false);
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)
		&& isScorePop == true){
			isScorePop = false;
			isPoped = false;
			Menu.Prototypes.MenuStuff.MenuOverlay.SetActive(false);
			Menu.Prototypes.PopUps.ScoresPop.animation.Play("PopOutAnimation");
			Menu.Prototypes.Buttons.PlayBackButton.SetActive(false);
		}
	}
}
