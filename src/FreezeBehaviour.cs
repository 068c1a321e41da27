/*
 * Drives the freeze power-up through static flags that other scripts share. Once startFreeze is
 * set, each frame slows every visible balloon in BalloonSpawn.allBalloons and fades in the frozen
 * hills sprite. The first frame of a freeze loads the countdown from config. When the countdown
 * goes below zero, the balloons get their start speeds back and unfreezeTime starts the hills
 * fade-out. Start resets the statics, because static fields keep their values from an earlier
 * scene.
 */
using UnityEngine;

public class FreezeBehaviour : DalrilinBehaviour {
	
	public class Config {
		/// <summary>
		/// FreezeTime is in seconds and Update counts it down with Time.deltaTime. SlowSpeed
		/// multiplies StartSpeed, so a start speed of 200 becomes 200 * 0.3 = 60.
		/// </summary>
		public float FreezeTime = 10f;
		public float SlowSpeed = 0.3f;
	}

	public static Config config = new Config();

	public static float time;
	public static bool isFreezed;
	public static bool startFreeze;
	public static bool FreezeBalloonSpawned;
	public static bool unfreezeTime;

	public float alpha;

	// Use this for initialization
	void Start () {
		FreezeBalloonSpawned = false;
		isFreezed = false;
		startFreeze = false;
		time = 0;
		// alpha starts above 1 so the alpha<=1 check in FadeInBehaviour does nothing until
		// FreezeBalloons resets alpha to 0.
		alpha = 1.1f;
		unfreezeTime = false;
	}
	
	
	void Update () {


		if(startFreeze){
			FreezeBalloons();
			FadeInBehaviour();
		}

		if(time>0 && isFreezed){
			time-=Time.deltaTime;
		}else if(time<0 && isFreezed){
			// When the countdown passes zero, speeds are restored and FreezeBalloonSpawned is
			// cleared. InvisibleBalloonBehaviour also clears that flag when an unpopped freeze
			// balloon leaves the screen.
			UnfreezeBalloons();
			FreezeBalloonSpawned = false;
		}
		
		// Runs every frame but only acts while unfreezeTime is set.
		FadeOutBehaviour();


	}

	public void UnfreezeBalloons(){

		for (int i = 0; i<BalloonSpawn.allBalloons.Count; i++){
			BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().setSpeed(BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().StartSpeed);
			BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().rotateSpeed = BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().startRotateSpeed;
			BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().isFreezed = false;
		}
		isFreezed = false;
		startFreeze = false;
		// Setting unfreezeTime starts FadeOutBehaviour, which lowers alpha from wherever the
		// fade-in left it.
		unfreezeTime = true;
	}

	public void FreezeBalloons(){

		for (int i = 0; i<BalloonSpawn.allBalloons.Count; i++){
			// Only balloons that have been on screen at least once are slowed, because
			// InvisibleBalloonBehaviour sets isVisible. Balloons above y = -100 get the flat
			// slowdown and lower ones go through SmoothFreeze.
			if(BalloonSpawn.allBalloons[i].GetChild(0).GetComponent<InvisibleBalloonBehaviour>().isVisible){
				if(BalloonSpawn.allBalloons[i].transform.position.y>-100){
					float speed = BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().StartSpeed*config.SlowSpeed;
					BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().setSpeed(speed);
				}else{
					SmoothFreeze(BalloonSpawn.allBalloons[i]);
				}

				// The MoveBehaviour.isFreezed guard makes rotateSpeed drop by 0.005 only once per
				// balloon per freeze instead of every frame. UnfreezeBalloons restores
				// startRotateSpeed.
				if(!BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().isFreezed){
					BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().rotateSpeed -= 0.005f;
					BalloonSpawn.allBalloons[i].GetComponent<MoveBehaviour>().isFreezed = true;
				}
			}
		}

		// Only the first call of a freeze sets the countdown and resets alpha. Later calls, while
		// isFreezed is true, leave both alone.
		if(isFreezed == false){
			time = config.FreezeTime;
			alpha = 0f;
		}
		isFreezed = true;
	}

	public void FadeInBehaviour(){
		// Adds 0.03 per frame, so starting from 0 the sprite passes alpha 1 after 34 frames
		// (1.02).
		if(alpha<=1){
			alpha+=0.03f;
			Game.Prototypes.BalloonStuff.Hills.GetComponent<exSprite>().SetAlpha(alpha);
			Game.Prototypes.BalloonStuff.Hills.GetComponent<exSprite>().Commit();
		}
	}

	public void FadeOutBehaviour(){
		if(unfreezeTime){
			// The fade stops on the frame after alpha drops below 0, when unfreezeTime is cleared.
			if(alpha>=0){
				alpha-=0.03f;
				Game.Prototypes.BalloonStuff.Hills.GetComponent<exSprite>().SetAlpha(alpha);
				Game.Prototypes.BalloonStuff.Hills.GetComponent<exSprite>().Commit();
			}else{
				unfreezeTime = false;
			}
		} 
	}
	
	public void SmoothFreeze(GameObject balloon){
		// freezedDistance records the balloon's depth below y = 0 on its first frozen frame. Later
		// frames scale StartSpeed by the current depth over that recorded depth. For example, a
		// balloon caught at y = -400 and now at -200 gets a fraction of 0.5 and moves at half its
		// StartSpeed.
		if(!balloon.GetComponent<MoveBehaviour>().isFreezed){
			balloon.GetComponent<MoveBehaviour>().freezedDistance = -balloon.transform.position.y;
		}
		var Distance = (-(balloon.transform.position.y));
		float fraction = Distance/(balloon.GetComponent<MoveBehaviour>().freezedDistance);
		balloon.GetComponent<MoveBehaviour>().setSpeed(balloon.GetComponent<MoveBehaviour>().StartSpeed*fraction);
		
	}
	
	
}
