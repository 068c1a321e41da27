/*
 * Hurries newly spawned balloons up to the screen. While a balloon is below y = -100, its upward
 * velocity is its base speed plus its depth; above that it drops back to StartSpeed.
 * InitialBalloons counts the balloons spawned by InitialSpeedUp.
 */
using UnityEngine;

public class SpeedUpBehaviour : DalrilinBehaviour {
	
	public static int InitialBalloons;

	// Use this for initialization
	void Start () {

		gameObject.GetComponent<MoveBehaviour>().setSpeed(gameObject.GetComponent<MoveBehaviour>().speed - gameObject.transform.position.y);
	}
	
	// Update is called once per frame
	void Update () {
		var position = gameObject.transform.position;
		// At y = -1500 with a speed of 200, the y velocity becomes 1700. setSpeed never changes
		// the speed field, so the boost does not compound from frame to frame.
		if(position.y<-100){
			gameObject.GetComponent<MoveBehaviour>().setSpeed(gameObject.GetComponent<MoveBehaviour>().speed - gameObject.transform.position.y);
		}else{
			gameObject.GetComponent<MoveBehaviour>().setSpeed(gameObject.GetComponent<MoveBehaviour>().StartSpeed);
		}
	}
}
