/*
 * Spawns the opening batch of balloons: every 0.4 seconds Update calls SpawnBaloon until
 * SpeedUpBehaviour.InitialBalloons reaches 10. Each spawn clones the main balloon far below the
 * screen and gives it a random sprite, scale and depth. It then registers the clone in
 * BalloonSpawn.allBalloons and attaches SpeedUpBehaviour so the balloon climbs quickly into view.
 */
using UnityEngine;

public class InitialSpeedUp : DalrilinBehaviour {


	


	public float timer;

	// Use this for initialization
	void Start () {
		timer = 0.4f;
	}
	
	// Update is called once per frame
	void Update () {
		// The timer is reset to 0.4 only on a frame that spawns a balloon.
		if(SpeedUpBehaviour.InitialBalloons<10 && timer<0){
			timer = 0.4f;
			SpawnBaloon();
		}else{
			timer-=Time.deltaTime;
		}

	}

	/// <summary>
	/// Spawns the baloon.
	/// </summary>
	public static void SpawnBaloon(){
		var clonedBalloon = Game.Prototypes.BalloonStuff.MainBalloon.Clone();
		// The spawn height is 500 below minus the screen height, so a 1280-pixel screen gives y =
		// -1780. x falls anywhere across a width centred on 0.
		float y = -Screen.height-500;
		float x = Random.Range(-Screen.width/2,Screen.width/2);
		
		// Each balloon sits 0.3 further along z than the previous one, wrapping back to 0 past
		// -20, so overlapping balloons get distinct depths.
		var pos = new Vector3(x, y, -2+BalloonSpawn.ballonDelimiter);
		BalloonSpawn.ballonDelimiter-=0.3f;
		if(BalloonSpawn.ballonDelimiter<-20){
			BalloonSpawn.ballonDelimiter = 0;
		}
		
		clonedBalloon.transform.position = pos;


		clonedBalloon.FindChild("TopBalloon").SetSprite(GenerateRandomBalloon(), false);
		
		float ScaleBalloon = Random.Range(0.9f, 1.1f);
		
		clonedBalloon.transform.localScale = new Vector3(ScaleBalloon,ScaleBalloon,1);
		
		
		// GenerateRandomBalloon has already stored BalloonSpawn.BalloonColor, which
		// MoveBehaviour.Awake copies when AddComponent runs it. SpeedUpBehaviour is added
		// afterwards because it reads MoveBehaviour.
		clonedBalloon.AddComponent<MoveBehaviour>();
		
		BalloonSpawn.allBalloons.Add(clonedBalloon);

		clonedBalloon.AddComponent<SpeedUpBehaviour>();
		
		SpeedUpBehaviour.InitialBalloons += 1;
	}

	/// <summary>
	/// Generates a random balloon color and type.
	/// </summary>
	/// <returns>The balloon parameters.</returns>
	public static string GenerateRandomBalloon(){
		var color = BalloonSpawn.balloonColors[Random.Range(0,BalloonSpawn.balloonColors.Count)];
		// This side effect hands the chosen colour to the next MoveBehaviour.Awake.
		BalloonSpawn.BalloonColor = color;
		var balloonType = BalloonSpawn.balloonTypes[Random.Range(0,BalloonSpawn.balloonTypes.Count)];
		
		return color + balloonType;
	}
}
