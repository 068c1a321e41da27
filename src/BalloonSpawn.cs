/*
 * Spawns rising balloons on a countdown in the "Endless" scene and in scenes gated by
 * LevelEnd.timeLevelEnd. Each time the timer runs out it creates one balloon plus a random wave of
 * up to three more, then shortens the interval. Each balloon gets a random sprite, scale and
 * depth, may become a bonus, freeze or boss balloon, and joins the static allBalloons list. Start
 * must run first, because it builds the color and shape lists and resets the shared flags. Every
 * frame, clicks or new touches are raycast and pop the hit balloon through its MoveBehaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class BalloonSpawn : DalrilinBehaviour {
	
	public static List<GameObject> allBalloons;
	public static List<string> balloonColors;
	public static List<string> balloonTypes;
	public string balloonType;
	public static string BalloonColor;
	public static bool isBossSpawned;
	public static bool stopBossSpawn;
	
	public float timer;
	public float timerReduction;
	public static int freezeBalloons;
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
		isBossSpawned = false;
		stopBossSpawn = false;
		freezeBalloons = config.freezeBalloonsCount;
		
		SpeedUpBehaviour.InitialBalloons = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.loadedLevelName == "Endless"){
			
			if(timer < 0){
				SpawnBaloon();
				RandomBalloonSpawn();
				timer = timerReduction;
				timerReduction -= 0.001f;
				// Only this branch clamps the interval at 0.1 seconds.
				if(timerReduction < 0.1f) timerReduction = 0.1f;
			}else{
				timer -= Time.deltaTime;
			}
			
		}
		else if(!LevelEnd.timeLevelEnd){
			if(timer < 0){
				SpawnBaloon();
				RandomBalloonSpawn();
				timer = timerReduction;
				timerReduction -= 0.001f;
			}else{
				timer -= Time.deltaTime;
			}
		}else{
			// After the level ends the timer still runs down, but nothing spawns.
			timer -= Time.deltaTime;
		}
		
		HandleMultiTouch();
	}
	
	public static void SpawnBaloon(){
		var balloon = Game.Prototypes.BalloonStuff.MainBalloon.Clone();
		// Starting 500 pixels below -Screen.height keeps new balloons off screen.
		float y = -Screen.height - 500;
		float x = Random.Range(-380f,380f);
		// z moves 0.3 further with each spawn and wraps after 67 spawns (-20.1 < -20). Depths
		// therefore run from -2 to -21.8, and overlapping balloons stay apart.
		Vector3 balloonPosition = new Vector3(x,y,-2 + ballonDelimiter);
		ballonDelimiter -= 0.3f;
		if(ballonDelimiter < -20) ballonDelimiter = 0;
		
		balloon.transform.position = balloonPosition;
		balloon.FindChild("TopBalloon").SetSprite(GenerateRandomBalloon());
		
		float random = Random.Range(0.9f,1.1f);
		balloon.transform.localScale = new Vector3(random,random,1);
		
		balloon.AddComponent<MoveBehaviour>();
		SpawnBonusBalloon(balloon);
		
		if(!FreezeBehaviour.FreezeBalloonSpawned && freezeBalloons > 0){
			SpawnFreezeBalloon(balloon);
		}
		allBalloons.Add(balloon);
		
		// A boss requested through isBossSpawned is applied to the next spawned balloon, and only
		// once; stopBossSpawn records that this happened.
		if(isBossSpawned){
			balloon.AddComponent<BossBehaviour>();
			isBossSpawned = false;
			stopBossSpawn = true;
		}
	}
	
	/// <summary>
	/// Returns a sprite name such as "blue" + "star" = "bluestar", and leaves the chosen color in
	/// BalloonColor.
	/// </summary>
	public static string GenerateRandomBalloon(){
		string balloonColorGenerated = balloonColors[ Random.Range(0, balloonColors.Count)];
		BalloonColor = balloonColorGenerated;
		
		string balloonTypeGenerated = balloonTypes[ Random.Range(0, balloonTypes.Count)];
		return balloonColorGenerated + balloonTypeGenerated;
	}
	
	public static void RandomBalloonSpawn(){
		float random = Random.Range(0.0F,1.0F);
		int repeat = 0;
		
		// With the defaults, a roll below 0.6 adds none, 0.6–0.8 adds one, 0.8–0.9 adds two and
		// 0.9–1.0 adds three. A roll of 0.85 makes three balloons in the wave, and a roll exactly
		// on a threshold adds none.
		if(random < config.oneBaloonChance && random > config.zeroBaloonChance)
			repeat = 1;
		if(config.oneBaloonChance < random && random < config.twoBaloonChance)
			repeat = 2;
		if(config.twoBaloonChance < random && random < config.treeBaloonChance)
			repeat = 3;
		
		for(int i = 0; i < repeat; i++){
			SpawnBaloon();
		}
	}
	
	public static void SpawnBonusBalloon(GameObject balloon){
		
		float random = Random.Range(0.0F,1.0F);
		
		if(random > config.bonusChance){
			balloon.AddComponent<BonusBalloonBehaviour>();
		}
	}
	
	public static void SpawnFreezeBalloon(GameObject balloon){
		// Freeze balloons appear only in the "Game" scene, at about 1% per spawn.
		if(Application.loadedLevelName == "Game"){
			float random = Random.Range(0.0F,1.0F);
			
			if(random > config.freezeChance){
				balloon.AddComponent<FreezeBalloonBehaviour>();
				FreezeBehaviour.FreezeBalloonSpawned = true;
				freezeBalloons -= 1;
			}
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
							
							hit.transform.parent.gameObject.GetComponent<MoveBehaviour>().CheckPop();
						}
			}
		}else{
			
			// Only the last hit is remembered, so two touches on one balloon in the same frame pop
			// it once.
			GameObject previousBalloon = null;
			for(var i = 0; i < touchCount; ++i){
				if(Input.touches[i].phase == TouchPhase.Began){
						var ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
						RaycastHit hit;
						if(Physics.Raycast(ray, out hit))
							if(hit.transform.gameObject.name == "TopBalloon" && hit.transform.gameObject != previousBalloon){
								hit.transform.parent.gameObject.GetComponent<MoveBehaviour>().CheckPop();
								previousBalloon = hit.transform.gameObject;
							}
				}
				
			}
			
		}
	}
	
	public class Config{
		public float SpawnTime = 0.5f;
		public float zeroBaloonChance = 0.6f;
		public float oneBaloonChance = 0.8f;
		public float twoBaloonChance = 0.9f;
		public float treeBaloonChance = 1.0f;
		public float bonusChance = 0.9f;
		public float freezeChance = 0.99f;
		public int freezeBalloonsCount = 3;
	}
}
