/*
 * Moves, sways and pops a single balloon. Awake picks a random velocity and copies
 * BalloonSpawn.BalloonColor, so that colour must be set before the component is added; Start then
 * derives speed, StartSpeed and rotateSpeed from the velocity. Each unpopped frame moves the
 * balloon by its velocity, rocks it left and right, and steers it back from the screen edges. Once
 * CheckPop marks it popped it is destroyed, after a short delay for freeze balloons, and OnDestroy
 * removes it from BalloonSpawn.allBalloons, which LevelEnd counts.
 */
using UnityEngine;

public class MoveBehaviour : DalrilinBehaviour {


	public class Config {
		/// <summary>
		/// DestroyTime is the delay before a popped freeze balloon is removed. velocityScale is the
		/// per-frame change in x velocity near an edge. bossBalloonsSpawned is how many times
		/// SpawnFromBoss is called when a boss pops.
		/// </summary>
		public float DestroyTime = 0.05f;
		public float velocityScale = 3;
		public int bossBalloonsSpawned = 10;
	}
	public static Config config = new Config();



	private Vector3 velocity;
	public float speed;
	public float StartSpeed;
	public float timer = 1.5f;
	public float velocityScale;
	public string explossionName;
	public bool isPoped;
	public string color;


	public bool rotateToRight;
	public float turntimme;

	public float rotateSpeed;
	public float startRotateSpeed;
	public float freezedDistance;

	public bool isFreezed;

	// Use this for initialization
	void Awake(){
		rotateToRight = false;
		color = BalloonSpawn.BalloonColor;
		explossionName = BalloonSpawn.BalloonColor + "_explosion";
		transform.eulerAngles = new Vector3(0f, 0f, 0f);
		// x velocity is between -80 and 80 and y velocity between 100 and 300 units per second.
		velocity = new Vector3(Random.Range(-80f, 80f),Random.Range(100f,300f),0);
	}

	void Start () {
		
		speed = velocity.y;
		StartSpeed = speed;
		velocityScale = config.velocityScale;
		turntimme = timer/2;
		isPoped = false;


		// A speed of 200 gives a rotateSpeed of 0.14. The start values are kept so FreezeBehaviour
		// can restore them.
		rotateSpeed = 0.07f*(speed/100f);
		startRotateSpeed = rotateSpeed;

		isFreezed = false;


	}


	// Update is called once per frame
	void Update () {
		if(!isPoped){
			MoveBalloon();
			RotateBalloon();
			ChangeVelocityDirection();
		}

		if(isPoped){
			// Freeze balloons stay for DestroyTime after popping, while all others go on the same
			// frame.
			if(gameObject.GetComponent<FreezeBalloonBehaviour>() == null){
				Destroy(gameObject);
			}else{
				gameObject.DestroyAfter(config.DestroyTime);
			}
		}
	}

	void OnDestroy(){
		BalloonSpawn.allBalloons.Remove(gameObject);
	}

	public void MoveBalloon(){
		transform.position += velocity * Time.deltaTime;
		
	}

	/// <summary>
	/// Only the y velocity changes here, and the x velocity stays under ChangeVelocityDirection's
	/// control.
	/// </summary>
	public void setSpeed(float f){
		velocity.y = f;
	}

	public void ChangeVelocityDirection(){
		var position = gameObject.transform.position;
		// Within 20 units of either edge of a screen centred on x = 0, the x velocity is nudged
		// inward by velocityScale each frame. The balloon therefore turns around gradually instead
		// of bouncing.
		if(position.x-20<-Screen.width/2){
			velocity.x += velocityScale;
			
		}
		if(gameObject.transform.position.x + 20 >Screen.width/2){
			velocity.x -=velocityScale;
		}
	}

	public void CheckPop(){
		// A boss loses one life per call and pops only when lifes goes below zero, so a boss with
		// 2 lives needs three hits. The pop scores boss points, plays six particle bursts and
		// spawns bossBalloonsSpawned balloons.
		if(gameObject.GetComponent<BossBehaviour>() != null){
			gameObject.GetComponent<BossBehaviour>().lifes -= 1;
			if(gameObject.GetComponent<BossBehaviour>().lifes < 0){
				isPoped = true;
				ScoreSystem.addBossPoints();
				DalrilinAudio.Play("BalloonPop");
				for(int i = 0; i<6; i++){
					SetParticles(gameObject.transform.position);
				}


				for(int i = 0; i<config.bossBalloonsSpawned; i++){
					gameObject.GetComponent<BossBehaviour>().SpawnFromBoss();
				}

				PopTextBehaviour.SetOtherCoords(gameObject, color, "boss");
				
			}
		}else{
			if(gameObject.GetComponent<BonusBalloonBehaviour>() != null){
				ScoreSystem.addBonusPoints();
			}
			DalrilinAudio.Play("BalloonPop");
			isPoped = true;
			SetParticles(gameObject.transform.position);
			// Freeze balloons give no normal points and no pop label. Bonus balloons receive bonus
			// points and normal points too.
			if(gameObject.GetComponent<FreezeBalloonBehaviour>() == null){
				ScoreSystem.addPoints(gameObject);
				PopTextBehaviour.SetPopedCoords(gameObject, color);
			}
		}
	}

	public void SetParticles(Vector3 pos){

		// The particle prefab is looked up by the name colour + "Particles". Parenting it to the
		// balloon and then unparenting it places it at the balloon without making it follow the
		// balloon.
		var partic = Game.Prototypes.BalloonStuff.Particles.FindChild(color + "Particles").Clone();
		partic.SetParent(gameObject);
		partic.transform.localPosition= new Vector3 (0f, 0f, 0f);;
		partic.transform.parent = null;
		partic.particleSystem.Play();

		partic.DestroyAfter(1.02f);
	}
	
	private void RotateBalloon(){
		var euler = gameObject.transform.localEulerAngles;
		if(rotateToRight==false){
			euler.z += 150f *Time.deltaTime * rotateSpeed;
			gameObject.transform.localEulerAngles = euler;
		}
		if(rotateToRight){
			euler.z -= 150f *Time.deltaTime * rotateSpeed;
			gameObject.transform.localEulerAngles = euler;
		}
		
		// The sway starts with half a period (timer/2) so it swings evenly around upright, then
		// flips every 1.5 seconds.
		if(turntimme>0){
			turntimme-=Time.deltaTime;
		}else{
			rotateToRight =! rotateToRight;
			turntimme = timer;
		}
	}


	
	
	
}
