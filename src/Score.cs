/*
 * Fetches the player's own place and score plus a top-ten list for three game modes from a server,
 * and writes them into text sprites on three boards. Awake finds the board holders and starts
 * RequestGet. RequestGet waits for a pending score submit and name change, posts the player id,
 * parses the XML reply into static arrays and lists, and then calls RefreshScore to copy them into
 * the sprites. All data sits in static fields, so RefreshScore shows whatever the last successful
 * fetch stored. The holder fields must be set by Awake or Start before RefreshScore runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public delegate void Callback();

public class Score : MonoBehaviour
{
	/// <summary>
	/// Each holder is searched for children Person0 to Person9 and Player, with Name and Score
	/// sprites and, under Player, also Position.
	/// </summary>
	public static GameObject TimeAttackScore;
	public static GameObject DangerZoneScore;
	public static GameObject EndlessGameScore;

    /// <summary>
    /// The first yield inside RequestGet returns control to Awake, which then sets this to
    /// Time.time + 1800. A later successful fetch overwrites it with the time of that success.
    /// </summary>
    private static float RequestGet_LastCall = 30;

	/// <summary>
	/// The child paths are relative to this object, so the three boards must sit under it with
	/// these exact names.
	/// </summary>
	void Awake()
	{
        TimeAttackScore = gameObject.FindChild("TimeAttackTap/TimeAttackHolder");
        DangerZoneScore = gameObject.FindChild("DangerZoneTab/DangerHolder");
        EndlessGameScore = gameObject.FindChild("EndlessTab/EndlessHolder");
		StartCoroutine(RequestGet());
        RequestGet_LastCall = Time.time + 1800;
	}

	public static Score Instance;

    /// <summary>
    /// Index 0 is time attack, 1 is danger zone and 2 is endless, matching the order RequestGet
    /// parses them in. They start at 0, so the player row shows 0 until a fetch succeeds.
    /// </summary>
    private static int[] _placesMe = new int[3];
    private static int[] _scoresMe = new int[3];

    /// <summary>
    /// These are parallel lists. RefreshScore bounds both by the name count, so each name must have
    /// a matching score; RequestGet adds them in pairs.
    /// </summary>
    public static List<string> names = new List<string>();
	public static List<int>    scores = new List<int>();
	
    public static List<string> namesD = new List<string>();
	public static List<int>    scoresD = new List<int>();
	
    public static List<string> namesE = new List<string>();
	public static List<int>    scoresE = new List<int>();

	/// <summary>
	/// Fills the player's name on all three boards from the stored prefs before any fetch has
	/// finished.
	/// </summary>
	void Start()
	{
        TimeAttackScore = gameObject.FindChild("TimeAttackTap/TimeAttackHolder");
        DangerZoneScore = gameObject.FindChild("DangerZoneTab/DangerHolder");
        EndlessGameScore = gameObject.FindChild("EndlessTab/EndlessHolder");
        GameObject name = TimeAttackScore.FindChild("Player/Name");
        name.GetComponent<exSpriteFont>().text = DalrilinPrefs.S["DalrilinName"];
        name.GetComponent<exSpriteFont>().Commit();
        name = DangerZoneScore.FindChild("Player/Name");
        name.GetComponent<exSpriteFont>().text = DalrilinPrefs.S["DalrilinName"];
        name.GetComponent<exSpriteFont>().Commit();
        name = EndlessGameScore.FindChild("Player/Name");
        name.GetComponent<exSpriteFont>().text = DalrilinPrefs.S["DalrilinName"];
        name.GetComponent<exSpriteFont>().Commit();
	}

	void Update()
	{
	}

    /// <summary>
    /// Rewrites every row of all three boards from the static lists and arrays. For example, if
    /// namesD holds 7 entries, danger zone rows 0 to 6 show data and rows 7 to 9 are blank.
    /// </summary>
    public static void RefreshScore()
    {
		int i;

		// Row i fills the child named "Person" + i, of the holder's ten. Rows beyond the list's count
		// are emptied.
		for (i = 0; i < 10; i++)
        {
			GameObject name = TimeAttackScore.FindChild("Person" + i.ToString() + "/Name");
            name.GetComponent<exSpriteFont>().text = i < names.Count ? names[i] : string.Empty;
            name.GetComponent<exSpriteFont>().Commit();
			GameObject score = TimeAttackScore.FindChild("Person" + i.ToString() + "/Score");
            score.GetComponent<exSpriteFont>().text = i < names.Count ? scores[i].ToString() : string.Empty;
            score.GetComponent<exSpriteFont>().Commit();
		}

		for (i = 0; i < 10; i++)
		{
			GameObject name = DangerZoneScore.FindChild("Person" + i.ToString() + "/Name");
            name.GetComponent<exSpriteFont>().text = i < namesD.Count ? namesD[i] : string.Empty;
            name.GetComponent<exSpriteFont>().Commit();
			GameObject score = DangerZoneScore.FindChild("Person" + i.ToString() + "/Score");
            score.GetComponent<exSpriteFont>().text = i < namesD.Count ? scoresD[i].ToString() : string.Empty;
            score.GetComponent<exSpriteFont>().Commit();
		}

        for (i = 0; i < 10; i++)
		{
			GameObject name = EndlessGameScore.FindChild("Person" + i.ToString() + "/Name");
            name.GetComponent<exSpriteFont>().text = i < namesE.Count ? namesE[i] : string.Empty;
            name.GetComponent<exSpriteFont>().Commit();
			GameObject score = EndlessGameScore.FindChild("Person" + i.ToString() + "/Score");
            score.GetComponent<exSpriteFont>().text = i < namesE.Count ? scoresE[i].ToString() : string.Empty;
            score.GetComponent<exSpriteFont>().Commit();
		}

		// The name is read from prefs again on each refresh, so a name stored since Start appears
		// here.
		GameObject me = TimeAttackScore.FindChild("Player/Score");
        me.GetComponent<exSpriteFont>().text = _scoresMe[0].ToString();
        me.GetComponent<exSpriteFont>().Commit();
        me = TimeAttackScore.FindChild("Player/Position");
        me.GetComponent<exSpriteFont>().text = _placesMe[0].ToString();
        me.GetComponent<exSpriteFont>().Commit();
        me = TimeAttackScore.FindChild("Player/Name");
        me.GetComponent<exSpriteFont>().text = DalrilinPrefs.S["DalrilinName"];
        me.GetComponent<exSpriteFont>().Commit();

        me = DangerZoneScore.FindChild("Player/Score");
        me.GetComponent<exSpriteFont>().text = _scoresMe[1].ToString();
        me.GetComponent<exSpriteFont>().Commit();
        me = DangerZoneScore.FindChild("Player/Position");
        me.GetComponent<exSpriteFont>().text = _placesMe[1].ToString();
        me.GetComponent<exSpriteFont>().Commit();
        me = DangerZoneScore.FindChild("Player/Name");
        me.GetComponent<exSpriteFont>().text = DalrilinPrefs.S["DalrilinName"];
        me.GetComponent<exSpriteFont>().Commit();

        me = EndlessGameScore.FindChild("Player/Score");
        me.GetComponent<exSpriteFont>().text = _scoresMe[2].ToString();
        me.GetComponent<exSpriteFont>().Commit();
        me = EndlessGameScore.FindChild("Player/Position");
        me.GetComponent<exSpriteFont>().text = _placesMe[2].ToString();
        me.GetComponent<exSpriteFont>().Commit();
        me = EndlessGameScore.FindChild("Player/Name");
        me.GetComponent<exSpriteFont>().text = DalrilinPrefs.S["DalrilinName"];
        me.GetComponent<exSpriteFont>().Commit();
    }

	public static IEnumerator RequestGet()
    {
		// A player with no DalrilinID exits here before submitting anything or calling RefreshScore,
		// so the boards keep whatever text they already show.
		if (DalrilinPrefs.S["DalrilinID"] == null)
		{
			Debug.Log("RequestGet(): Not identified.");

			yield break;
		}

        // The pending score submit and name change run first, so the fetch sees them.
        yield return Dalrilin.instance.StartCoroutine(Main.RequestSubmit());
        yield return Dalrilin.instance.StartCoroutine(Main.RequestChangeName());

		// The request carries only the player id and is posted to "scores/get".
		DalrilinNet.Request req = new DalrilinNet.Request();

		req.Add("id", DalrilinPrefs.S["DalrilinID"]);

		yield return req.Post("scores/get");

		// An empty body is treated like a transport error. The static data is left as it was, and
		// RefreshScore below shows it again.
		if (req.error != null || req.text == string.Empty)
		{
			Debug.Log("RequestGet(): Error.");
		}
		else
		{
            RequestGet_LastCall = Time.time;

			Debug.Log("RequestGet(): OK.");

			XmlElement xml = req.xml;

			// The reply is expected to hold time_attack, danger_zone and endless elements. Each
			// has place, score and a top10 element whose children have username and score.
			_placesMe[0] = int.Parse(xml["time_attack"]["place"].InnerText);
			_placesMe[1] = int.Parse(xml["danger_zone"]["place"].InnerText);
			_placesMe[2] = int.Parse(xml["endless"]["place"].InnerText);
			_scoresMe[0] = int.Parse(xml["time_attack"]["score"].InnerText);
			_scoresMe[1] = int.Parse(xml["danger_zone"]["score"].InnerText);
			_scoresMe[2] = int.Parse(xml["endless"]["score"].InnerText);

			// The lists are cleared so that the new reply replaces the old entries instead of
			// adding to them.
			names.Clear();
			scores.Clear();

			namesD.Clear();
			scoresD.Clear();

			namesE.Clear();
			scoresE.Clear();

            // The count comes from the reply and is not capped. If the reply has more than ten
            // entries, RefreshScore shows only the first ten.
            for (int i = 0; i < xml["time_attack"]["top10"].ChildNodes.Count; i++)
            {
                names.Add(xml["time_attack"]["top10"].ChildNodes[i]["username"].InnerText);
                scores.Add(int.Parse(xml["time_attack"]["top10"].ChildNodes[i]["score"].InnerText));
            }

            for (int i = 0; i < xml["danger_zone"]["top10"].ChildNodes.Count; i++)
            {
                namesD.Add(xml["danger_zone"]["top10"].ChildNodes[i]["username"].InnerText);
                scoresD.Add(int.Parse(xml["danger_zone"]["top10"].ChildNodes[i]["score"].InnerText));
            }

            for (int i = 0; i < xml["endless"]["top10"].ChildNodes.Count; i++)
            {
                namesE.Add(xml["endless"]["top10"].ChildNodes[i]["username"].InnerText);
                scoresE.Add(int.Parse(xml["endless"]["top10"].ChildNodes[i]["score"].InnerText));
            }    
        }

        // This runs after both a failed and a successful fetch, but not when the player has no id.
        RefreshScore();
	}
}
