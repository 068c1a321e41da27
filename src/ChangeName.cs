/*
 * Shows the player name and lets it be edited: a press and release on this object opens the
 * on-screen keyboard. A finished entry of 1 to 10 characters replaces the label, is saved, and is
 * sent to the server.
 */
using UnityEngine;

public class ChangeName : MonoBehaviour {
	public bool hitCheck;
	public bool showKeyboard;
	private TouchScreenKeyboard keyboard;
	
	void Start () {
		hitCheck = false;
		gameObject.GetComponent<exSpriteFont>().text = DalrilinPrefs.S["DalrilinName", null];
		gameObject.GetComponent<exSpriteFont>().Commit();
	}
	
	void Update () {
		CheckHit();
		
		if(keyboard != null){
			if(keyboard.wasCanceled){
				keyboard = null;
			}
			else if(keyboard.done){
				if(keyboard.text == string.Empty){
					keyboard = null;
				}
				else if(keyboard.text.Length < 11){
					gameObject.GetComponent<exSpriteFont>().text = keyboard.text;
					gameObject.GetComponent<exSpriteFont>().Commit();
					// The sync flag is cleared first because RequestChangeName returns without
					// sending while it is set.
					DalrilinPrefs.B["DalrilinNameSync", false] = false;
					DalrilinPrefs.S["DalrilinName", null] = keyboard.text;
					Dalrilin.instance.StartCoroutine(Main.RequestChangeName());
					keyboard = null;
				}
				else keyboard = null;
			}
		}
	}
	
	public void ChangePlayerName() {
	}
	
	public void CheckHit() {
		if(Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)) { 
				if(hit.transform.gameObject.name == gameObject.name){
					hitCheck = true;
				}
			}
		}
		
		if(Input.GetMouseButtonUp(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)) { 
				if(hitCheck == true 
				&& hit.transform.gameObject.name == gameObject.name
				){
					hitCheck = false;
					keyboard = TouchScreenKeyboard.Open("");
				}
			}
		}
	}

}
