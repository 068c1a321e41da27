/*
 * Keeps the static score and combo multiplier, and writes the score to the on-screen text after
 * each change. addPoints rewards runs of one colour: the multiplier resets to 1 on a new colour
 * and rises by one on a repeat, so red, red, red scores 10, 20 and 30. Boss and bonus points are
 * flat amounts.
 */
using UnityEngine;

public class ScoreSystem : DalrilinBehaviour {

	public class Config {
		public int BalloonScore = 10;
		public int BossBalloonScore = 200;
		public int BonusBalloonScore = 400;
	}
	public static Config config = new Config();
	public static string lastColor;
	public static int scoreMultyplyer = 1;
	public static int score;

	// Use this for initialization
	void Start () {
		// lastColor "none" makes the first pop count as a new colour, so that pop resets any
		// multiplier left over from an earlier round.
		lastColor = "none";
		score = 0;
	}

	// Update is called once per frame
	void Update () {
	}

	public static void addPoints(GameObject balloon){
		if(lastColor != balloon.GetComponent<MoveBehaviour>().color){
			lastColor = balloon.GetComponent<MoveBehaviour>().color;
			scoreMultyplyer = 1;

		}else{
			scoreMultyplyer ++;
		}

		score += config.BalloonScore * scoreMultyplyer;
		setScore(score);
	}

	public static void addBossPoints(){
		score += config.BossBalloonScore;
		setScore(score);

	}

	public static void addBonusPoints(){
		score += config.BonusBalloonScore;
		setScore(score);
	}

	public static void setScore(int num){
		Game.Prototypes.BalloonStuff.Score.GetComponent<exSpriteFont>().text = num.ToString();
		Game.Prototypes.BalloonStuff.Score.GetComponent<exSpriteFont>().Commit();
	}
}
