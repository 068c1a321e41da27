/*
 * Moves a Danger Zone balloon: it drifts upward at a random velocity, sways back and forth, and is
 * nudged inward near the side edges. CheckPop plays effects and either costs a life for an "8ball"
 * balloon or scores points. Update then destroys the balloon. Its color is copied in Awake from
 * the spawner's static BalloonColor.
 */
using UnityEngine;

public class DangerZoneMoveBehaviour : DalrilinBehaviour {
	
	
	public float speed;
	
	private Vector3 velocity;
	public float velocityScale;
	public string explossionName;
	
	public bool isPoped;
	public string color;
	
	public bool rotateToRight;
	
	public float timer = 1.5f;
	public float turntimme;
	public float rotateSpeed;
	
	public static Config config = new Config();
	
	// Use this for initialization
	void Awake () {
		
		rotateToRight = false;
		
		color = DangerZoneBalloonSpawn.BalloonColor;
		explossionName = DangerZoneBalloonSpawn.BalloonColor + "_explosion";
		
		transform.eulerAngles = new Vector3(0,0,0);
		// Per second: 100–300 upward and up to 80 sideways either way.
		velocity = new Vector3(Random.Range(-80f,80f),Random.Range(100f,300f),0);
	}
	
	// Use this for initialization
	void Start () {
		
		speed = Random.Range(100f, 300f);
		velocityScale = config.velocityScale;
		isPoped = false;
		// The first swing lasts half as long as later ones (0.75 s, then 1.5 s), so the sway stays
		// centered on the starting angle.
		turntimme = timer / 2;
		// Faster balloons sway faster: speed 200 gives 0.14, or 150 × 0.14 = 21 degrees per
		// second.
		rotateSpeed = 0.07f * (speed/100);
		if(color == "8ball"){
			gameObject.FindChild("BalloonBomb").SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( isPoped == false){
			
			MoveBalloon();
			RotateBalloon();
			ChangeVelocityDirection();
		}
		if(isPoped){
			
			// A freeze balloon lingers for DestroyTime instead of being destroyed at once.
			if(gameObject.GetComponent<FreezeBalloonBehaviour>() == null){
				Destroy(gameObject);	
			}else{
				gameObject.DestroyAfter(config.DestroyTime);
			}
			
		}
	}
	
	public void MoveBalloon(){
		transform.position += velocity * Time.deltaTime;
	}
	
	public void ChangeVelocityDirection(){
		var oldPosition = gameObject.transform.position;
		
		// Within 20 pixels of an edge, sideways velocity is pushed inward by velocityScale each
		// frame. A balloon drifting outward at 80 needs about 27 frames to stop.
		if(oldPosition.x - 20 < -Screen.width/2){
			velocity.x += velocityScale;
		}
		if(gameObject.transform.position.x + 20 > Screen.width/2){
			velocity.x -= velocityScale;
		}
	}
	
	public void CheckPop(){
					isPoped = true;
					SetParticles(gameObject.transform.position);
					if(color == "8ball"){
						DalrilinAudio.Play("Bomb");
						DangerZoneLevelEnd.TakeLife();
					}
					// Defusal bombs (color "defusalBomb") also take this path and score like
					// normal balloons.
					if(color != "8ball"){
						DangerZoneScoreSystem.addPoints(gameObject);
						PopTextBehaviour.SetPopedCoordsDangerZone(gameObject, color);
					}
					if(color != "8ball" && color != "defusalBomb"){
						DalrilinAudio.Play("BalloonPop");
					}
					if(color == "defusalBomb"){
						DalrilinAudio.Play("BombDefuse");
					}
	}
	
	public void SetParticles(Vector3 pos){
		GameObject particles = null;
		
		if(color != "defusalBomb")
			particles = Game.Prototypes.BalloonStuff.Particles.FindChild(color + "Particles").Clone();		
		if(color == "defusalBomb")
			particles = Game.Prototypes.BalloonStuff.Particles.FindChild("8ballParticles").Clone();	
					
		// Parenting and then unparenting places the effect at the balloon's local offset while
		// letting it outlive the balloon.
		particles.SetParent(gameObject);
		particles.transform.localPosition = new Vector3(20,0,0);
		particles.transform.parent = null;
		particles.GetComponent<ParticleSystem>().Play();
		particles.DestroyAfter(1.02f);
	}
	
	public void RotateBalloon(){
		
		var rot = gameObject.transform.localEulerAngles;
		if(rotateToRight == false){
			rot.z += 150*Time.deltaTime *rotateSpeed;
			gameObject.transform.localEulerAngles = rot;
		}	
		if(rotateToRight == true){
			rot.z -= 150*Time.deltaTime *rotateSpeed;
			gameObject.transform.localEulerAngles = rot;
		}
		
		if(turntimme > 0){
			turntimme -= Time.deltaTime;
		}else{
			rotateToRight = !rotateToRight;
			turntimme = timer;
		}
	}
	
	public class Config{
		public float DestroyTime = 0.1f;
		public float velocityScale = 3;
	}
}
