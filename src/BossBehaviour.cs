/*
 * Enlarges a balloon into a boss with 20 lives that rises slowly from deep below the screen. It
 * can release ordinary balloons at its own position, colored like itself.
 */
using UnityEngine;

public class BossBehaviour : MonoBehaviour {
	
	public int lifes;
	public float ballonDelimiter;
	
	// Use this for initialization
	void Start () {
		lifes = 20;
		gameObject.transform.localScale = new Vector3(3,3,1);
		gameObject.GetComponent<MoveBehaviour>().setSpeed(80);
		gameObject.SetY(-1100);
		gameObject.SetZ(-1.5f);
		ballonDelimiter = -2f;
	}
	
	// Update is called once per frame
	void Update () {
		// This runs every frame, so the speed of 80 set in Start is replaced by 90 from the first
		// Update on.
		gameObject.GetComponent<MoveBehaviour>().setSpeed(90);
	}
	
	public void SpawnFromBoss(){
		var balloon =Game.Prototypes.BalloonStuff.MainBalloon.Clone();
		// Both bounds are equal, so the child spawns exactly at the boss's position.
		float x = Random.Range(transform.position.x,transform.position.x);
		float y = Random.Range(transform.position.y,transform.position.y);
		Vector3 balloonPosition = new Vector3(x,y,-2 + ballonDelimiter);
		ballonDelimiter -= 0.3f;
		if(ballonDelimiter < -20) ballonDelimiter = 0;
		
		balloon.transform.position = balloonPosition;
		balloon.FindChild("TopBalloon").SetSprite(GenerateRandomBalloon());
		
		float random = Random.Range(0.9f,1.1f);
		balloon.transform.localScale = new Vector3(random,random,1);
		
		balloon.AddComponent<MoveBehaviour>();
		BalloonSpawn.allBalloons.Add(balloon);
		
		
	}
	
	/// <summary>
	/// The sprite name is the boss's own MoveBehaviour color plus a random shape, e.g. "red" +
	/// "long".
	/// </summary>
	public string GenerateRandomBalloon(){
		string balloonTypeGenerated = BalloonSpawn.balloonTypes[ Random.Range(0, BalloonSpawn.balloonTypes.Count)];
		return gameObject.GetComponent<MoveBehaviour>().color + balloonTypeGenerated;
	}
}
