/*
 * Drifts its object back and forth from its start position at 10 units per second, over a random
 * 80 to 120 units in x and 8 to 15 in y.
 */
using UnityEngine;

public class CloudBehaviour : MonoBehaviour {
	
	private Vector3 temp;
	private float x;
	private float y;
	
	void Start () {
		x = Random.Range(80.0f,120.0f);
		y = Random.Range(8.0f,15.0f);
		temp = gameObject.transform.position;
	}
	
	void Update () {
		LerpBetween();
	}
	
	public void LerpBetween() {
		gameObject.transform.position =  new Vector3(
		temp.x + Mathf.PingPong(Time.time * 10.0f, x), 
		temp.y + Mathf.PingPong(Time.time * 10.0f, y), 
		temp.z);
		
		
		
	}
}
