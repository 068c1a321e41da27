/*
 * Spawns floating score labels where balloons pop. It clones the disabled template in
 * Game.Prototypes.BalloonStuff.clonedFloatText, sets the clone's text and colour, and enables it.
 * Each Set method also records the balloon's position in popedPosition. GetPopedTextColor maps the
 * balloon's colour name to a text colour.
 */
using UnityEngine;

public class PopTextBehaviour : MonoBehaviour {

	public static Vector3 popedPosition;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void SetPopedCoords(GameObject balloon, string balloonColor){
		popedPosition = balloon.transform.position;
		// The label is placed 60 to the right of the balloon, 100 above it and 5 lower in z.
		Vector3 pos = new Vector3(balloon.transform.position.x + 60, balloon.transform.position.y + 100, balloon.transform.position.z -5);
		var text = Game.Prototypes.BalloonStuff.clonedFloatText.Clone(pos);
		// Shows the points just earned, because CheckPop calls ScoreSystem.addPoints first and
		// that updates the multiplier. For example, a third same-colour pop in a row shows 10 * 3
		// = 30.
		text.SetText((ScoreSystem.config.BalloonScore * ScoreSystem.scoreMultyplyer).ToString());
		text.SetColor(GetPopedTextColor(balloonColor, balloon));
		text.enabled = true;
	}

	public static void SetOtherCoords(GameObject balloon, string balloonColor, string type){
		popedPosition = balloon.transform.position;
		// Boss labels sit higher, 270 up and 40 to the right. Text is only set for the "boss"
		// type, so other types keep the template's text.
		Vector3 pos = new Vector3(balloon.transform.position.x + 40, balloon.transform.position.y + 270, balloon.transform.position.z -5);
		var text = Game.Prototypes.BalloonStuff.clonedFloatText.Clone(pos);
		if(type == "boss"){
			text.SetText(ScoreSystem.config.BossBalloonScore.ToString());
		}
		
		text.SetColor(GetPopedTextColor(balloonColor, balloon));
		text.enabled = true;
	}

	public static void SetPopedCoordsDangerZone(GameObject balloon, string balloonColor){
		popedPosition = balloon.transform.position;
		Vector3 pos = new Vector3(balloon.transform.position.x + 60, balloon.transform.position.y + 100, balloon.transform.position.z -5);
		var text = Game.Prototypes.BalloonStuff.clonedFloatText.Clone(pos);
		// Uses the same placement as SetPopedCoords but takes its score and multiplier from
		// DangerZoneScoreSystem.
		text.SetText((DangerZoneScoreSystem.config.BalloonScore * DangerZoneScoreSystem.scoreMultyplyer).ToString());
		text.SetColor(GetPopedTextColor(balloonColor, balloon));
		text.enabled = true;
	}

	public static Color GetPopedTextColor(string color, GameObject balloon){
		// Unknown colour names fall through to white. "blue" maps to cyan, and orange and purple
		// are built from 0–255 components divided by 255.
		if(color == "red"){
			return Color.red;
		}
		if(color == "orange"){
			return new Color(255f/255f, 127f/255f, 6/255f);
		}
		if(color == "blue"){
			return Color.cyan;
		}
		if(color == "green"){
			return Color.green;
		}
		if(color == "purple"){	
			return new Color(255f/255, 36/255f, 200f/255f);
		}
		if(color == "yellow"){
			return Color.yellow;
		}
		return Color.white;
	}
}
