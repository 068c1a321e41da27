/*
 * Makes a balloon a bonus one that moves faster (speed 400) and is drawn narrower.
 */
using UnityEngine;

public class BonusBalloonBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<MoveBehaviour>().speed = 400;
		gameObject.transform.localScale = new Vector3(0.4f,0.6f,1);
	}
}
