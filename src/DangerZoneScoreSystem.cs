/*
 * Scores Danger Zone pops with a color combo. A pop matching the last color raises the multiplier,
 * and a new color resets it; for example, red, red, blue earns 10 + 20 + 10 = 40.
 */
using UnityEngine;

public class DangerZoneScoreSystem : DalrilinBehaviour {
	
	public static string lastColor;

	public static int score;
	public static int scoreMultyplyer = 1;
	
	public static Config config = new Config();
	
	// Use this for initialization
	void Start () {
		// "none" matches no balloon color, so the first pop starts the multiplier at 1.
		lastColor = "none";
		score = 0;
	}
	
	void Update () {
	}
	
	public static void addPoints(GameObject balloon){
		
		if(lastColor != balloon.GetComponent<DangerZoneMoveBehaviour>().color){
			lastColor = balloon.GetComponent<DangerZoneMoveBehaviour>().color;
			scoreMultyplyer = 1;
		}else{
			scoreMultyplyer++;
		}
		
		score += config.BalloonScore * scoreMultyplyer;
		setScore(score);
	}
	
	public static void setScore(int num){
		Game.Prototypes.BalloonStuff.Score.GetComponent<exSpriteFont>().text = num.ToString();
		Game.Prototypes.BalloonStuff.Score.GetComponent<exSpriteFont>().Commit();
	}
	
	public class Config{
		public int BalloonScore =10;
	}
}
