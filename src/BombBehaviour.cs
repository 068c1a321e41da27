/*
 * Turns a Danger Zone balloon into a defusal bomb with a whole-second countdown of 8 to 14
 * seconds. If it is not popped in time, it plays an explosion and destroys the balloon.
 */
using UnityEngine;

public class BombBehaviour : DalrilinBehaviour {

	public float BombDefusalTime;

	// Use this for initialization
	void Start () {
		gameObject.FindChild("BalloonBomb").SetActive(false);
		BombDefusalTime = Random.Range(8,15);
		gameObject.FindChild("BalloonTimer").GetComponent<exSpriteFont>().text = BombDefusalTime.ToString();
		gameObject.FindChild("BalloonTimer").SetActive(true);
		// Shorter fuses give higher speed; for example, 10 s gives 80 + 100 = 180.
		gameObject.GetComponent<DangerZoneMoveBehaviour>().speed = 80 + 1000 / BombDefusalTime;
		gameObject.FindChild("TopBalloon").SetSprite("8ball");
		gameObject.GetComponent<DangerZoneMoveBehaviour>().color = "defusalBomb";
	}
	
	// Update is called once per frame
	void Update () {
		setTimer();
	}
	public void setTimer(){
		BombDefusalTime -= Time.deltaTime;
		// The display is truncated, so 9.7 s left shows "9".
		int time = (int) BombDefusalTime;
		gameObject.FindChild("BalloonTimer").GetComponent<exSpriteFont>().text = time.ToString();
		if(BombDefusalTime <= 0){
			DalrilinAudio.Play("Bomb");
			gameObject.GetComponent<DangerZoneMoveBehaviour>().SetParticles(gameObject.transform.position);
			Destroy(gameObject);
		}
	}
}
