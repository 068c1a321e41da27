/*
 * Spawner for Danger Zone mode. It works like the normal balloon spawner but adds the "8ball" bomb
 * color, spreads balloons across the full screen width and attaches DangerZoneMoveBehaviour. Any
 * spawned balloon may also become a timed defusal bomb. The static BalloonColor and isStar hand
 * the last generated choice to the movement component, so a balloon's sprite must be generated
 * before that component is added. Clicks and touches pop the hit balloon through
 * DangerZoneMoveBehaviour.CheckPop.
 */
using UnityEngine;
using System.Collections.Generic;

public class DangerZoneBalloonSpawn : DalrilinBehaviour {
	
	public static List<GameObject> allBalloons;
	public static List<string> balloonColors;
	public static List<string> balloonTypes;
	public string balloonType;
	public static string BalloonColor;
	public static bool isStar;
	
	public float timer;
	public float timerReduction;
	public static float ballonDelimiter;
	
	public static Config config = new Config();
	
	// Use this for initialization
	void Start () {
		balloonColors = new List<string>();
		balloonTypes = new List<string>();
		
		balloonColors.Add("red");
		balloonColors.Add("blue");
		balloonColors.Add("green");
		balloonColors.Add("orange");
		balloonColors.Add("purple");
		balloonColors.Add("yellow");
		balloonColors.Add("8ball");

		
		balloonTypes.Add("foursquare");
		balloonTypes.Add("heart");
		balloonTypes.Add("long");
		balloonTypes.Add("round");
		balloonTypes.Add("square");
		balloonTypes.Add("star");
		
		allBalloons = new List<GameObject>();
		timer = -1;
		timerReduction = config.SpawnTime;
		ballonDelimiter = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(timer < 0){
			SpawnBaloon();
			RandomBalloonSpawn();
			timer = timerReduction;
			// The interval shrinks by 0.001 s per wave, so after 100 waves it has gone from 0.7 to
			// 0.6 seconds; it stops at 0.1 seconds.
			timerReduction -= 0.001f;
			if(timerReduction < 0.1f) timerReduction = 0.1f;
		}else{
			timer -= Time.deltaTime;
		}
		
		HandleMultiTouch();
	}
	
	public static void SpawnBaloon(){
		
		var balloon = Game.Prototypes.BalloonStuff.MainBalloon.Clone();
		float y = -Screen.height - 500;
		// Integer Random.Range excludes the upper bound, so on a 1080-pixel-wide screen x runs
		// from -540 to 539.
		float x = Random.Range(-Screen.width/2,Screen.width/2);
		Vector3 balloonPosition = new Vector3(x,y,-2 + ballonDelimiter);
		ballonDelimiter -= 0.3f;
		if(ballonDelimiter < -20) ballonDelimiter = 0;
		
		balloon.transform.position = balloonPosition;
		// This must stay before AddComponent below, because DangerZoneMoveBehaviour.Awake runs
		// inside AddComponent and reads BalloonColor at once.
		balloon.FindChild("TopBalloon").SetSprite(GenerateRandomBalloon());
		
		float random = Random.Range(0.9f,1.1f);
		balloon.transform.localScale = new Vector3(random,random,1);
		
		balloon.AddComponent<DangerZoneMoveBehaviour>();
		
		SpawnDefusalBomb(balloon);
	}
	
	public static string GenerateRandomBalloon(){
		
		string balloonColorGenerated = balloonColors[ Random.Range(0, balloonColors.Count)];
		BalloonColor = balloonColorGenerated;
		
		string balloonTypeGenerated = balloonTypes[ Random.Range(0, balloonTypes.Count)];
		if(balloonTypeGenerated == "star") isStar = true;
		else isStar = false;
		// An "8ball" balloon uses one sprite for every shape, so the shape is dropped from its
		// name. isStar is still set from the roll.
		if(balloonColorGenerated == "8ball")return balloonColorGenerated;
		return balloonColorGenerated + balloonTypeGenerated;
	}
	
	public static void SpawnDefusalBomb(GameObject balloon){
		
		float random = Random.Range(0.0F,1.0F);
			
			// About a 10% chance with the default 0.90. The roll is independent of color, so an
			// "8ball" balloon can also get a bomb.
			if(random > config.defisalBombChance)
				balloon.AddComponent<BombBehaviour>();
		
	}
	
	public static void RandomBalloonSpawn(){
		float random = Random.Range(0.0F,1.0F);
		int repeat = 0;
		
		// Unlike the normal spawner, every roll below 0.8 adds one balloon. A wave is therefore at
		// least two balloons, unless the roll lands exactly on 0.8.
		if(random < config.oneBaloonChance)
			repeat = 1;
		if(config.oneBaloonChance < random && random < config.twoBaloonChance)
			repeat = 2;
		if(config.twoBaloonChance < random && random < config.treeBaloonChance)
			repeat = 3;
		
		for(int i = 0; i < repeat; i++){
			SpawnBaloon();
		}
		
		
	}
	
	public void HandleMultiTouch(){
		
		var touchCount = Input.touchCount;
		if(Application.platform == RuntimePlatform.WindowsEditor){
			if(Input.GetMouseButtonDown(0)){
					var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit))
						if(hit.transform.gameObject.name == "TopBalloon"){
							hit.transform.parent.gameObject.GetComponent<DangerZoneMoveBehaviour>().CheckPop();
						}
			}
		}else{
			
			// The same balloon is not popped twice by touches in one frame; only the last hit is
			// compared.
			GameObject previousBalloon = null;
			for(var i = 0; i < touchCount; ++i){
				if(Input.touches[i].phase == TouchPhase.Began){
						var ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
						RaycastHit hit;
						if(Physics.Raycast(ray, out hit))
							if(hit.transform.gameObject.name == "TopBalloon" && hit.transform.gameObject != previousBalloon){
								hit.transform.parent.gameObject.GetComponent<DangerZoneMoveBehaviour>().CheckPop();
								previousBalloon = hit.transform.gameObject;
							}
				}
				
			}
			
		}
	}
	
	
	public class Config{
		public float SpawnTime = 0.7f;
		public float zeroBaloonChance = 0.6f;
		public float oneBaloonChance = 0.8f;
		public float twoBaloonChance = 0.9f;
		public float treeBaloonChance = 1.0f;
		public float defisalBombChance = 0.90f;
	}
}
