// The host's scenes (what the engine's scene files hold for the game): the objects that the scripts
// look up, with the components they read, in an order that lets the scripts run. Nothing is drawn,
// so positions only serve taps, the camera's view and Physics.Raycast.
using System;
using UnityEngine;

/// <summary>
/// Each builder creates its objects in order, and the objects that hold a scene's own scripts
/// (Main, Menu, Game) come last, after everything those scripts look up.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The Main builder captures the server address. The three play scenes share BuildPlay and
	/// differ only in the scripts put on Game: Endless has no FreezeBehaviour, and DangerZone also
	/// has no InitialSpeedUp and uses its own spawn, score and end scripts.
	/// </summary>
	public static void Register(string server)
	{
		Engine.RegisterScene("Main", () => BuildMain(server));
		Engine.RegisterScene("Menu", BuildMenu);
		Engine.RegisterScene("Game", () => BuildPlay(typeof(BalloonSpawn), typeof(InitialSpeedUp), typeof(ScoreSystem), typeof(FreezeBehaviour), typeof(PauseBehaviour), typeof(LevelEnd)));
		Engine.RegisterScene("Endless", () => BuildPlay(typeof(BalloonSpawn), typeof(InitialSpeedUp), typeof(ScoreSystem), typeof(PauseBehaviour), typeof(EndlessLevelEnd)));
		Engine.RegisterScene("DangerZone", () => BuildPlay(typeof(DangerZoneBalloonSpawn), typeof(DangerZoneScoreSystem), typeof(PauseBehaviour), typeof(DangerZoneLevelEnd)));
	}

	/// <summary>Boot: the framework's objects first, then Main.</summary>
	private static void BuildMain(string server)
	{
		BuildCamera();
		// The framework components share one object, so Dalrilin's DontDestroyOnLoad keeps them
		// together across scene loads, and Dalrilin's Awake destroys any later copy.
		GameObject framework = Go("Dalrilin", null, 0, 0, 0, typeof(Dalrilin), typeof(DalrilinNet), typeof(DalrilinLog), typeof(DalrilinAnalytics), typeof(DalrilinAd), typeof(DalrilinUI));
		DalrilinNet net = framework.GetComponent<DalrilinNet>();
		net.ApplicationID = "balloons";
		net.SecretKey = "host-secret";
		net.dorvoLia = server;
		Text("Console", null, -500, -300);
		// Each banner is disabled right after it is added, so none shows until a script enables
		// it. Enabling is what makes the stub request and print.
		foreach (string banner in new[] { "AdMobBanner", "AdMobIABMRect", "AdMobNaglosity" })
			Go(banner, null, 0, 0, -50, typeof(AdMobBanner)).GetComponent<AdMobBanner>().enabled = false;
		// Depth is z: the camera sits at -100, so a lower z is nearer. The Overlay at -90 lies in
		// front of everything but has no collider, so raycasts and taps pass through it.
		Go("Overlay", null, 0, 0, -90, typeof(exSprite), typeof(Overlay));
		Go("Main", null, 0, 0, 0, typeof(Main));
	}

	private static void BuildMenu()
	{
		BuildCamera();
		BuildBackground();
		GameObject buttons = Go("Buttons");
		string[] names = { "PlayButton", "OptionsButton", "ScoresButton", "InfoButton", "MoreButton", "PlayBackButton" };
		for (int i = 0; i < names.Length; i++)
			Button(names[i], buttons, -420, 200 - i * 80);
		// Pop-ups lie at z -40, nearer than the menu's buttons at 0, so where they overlap, a
		// pop-up's button takes the raycast.
		GameObject popUps = Go("PopUps", null, 0, 0, -40);
		GameObject play = PopUp("PlayPop", popUps, 150, 200);
		Button("TimeAttack", play, -150, 0);
		Button("Endless", play, 0, 0);
		Button("DangerZone", play, 150, 0);
		GameObject options = PopUp("OptionsPop", popUps, 150, 60);
		foreach (string setting in new[] { "SoundButtonOptions", "MusicButtonOptions" })
		{
			GameObject button = Button(setting, options, setting.StartsWith("Sound") ? -150 : 0, 0);
			Text("Label", button, 0, 0);
			button.AddComponent<SoundMusicButtonsBehaviour>();
		}
		GameObject playerName = Text("PlayerName", options, 150, 0);
		// A text gets a collider here so that it can be tapped. At 160 by 50 it is wider than a
		// button's 120.
		playerName.AddComponent<BoxCollider>().size = new Vector3(160, 50, 1);
		playerName.AddComponent<ChangeName>();
		Text("HowToPlay", PopUp("InfoPop", popUps, 150, -80), 0, 0, "Pop the balloons before they fly away.");
		BuildScorePop(150, -220);
		Go("MenuOverlay", null, 0, 0, -30, typeof(exSprite));
		Go("Menu", null, 0, 0, 0, typeof(Menu), typeof(ButtonSelection));
	}

	/// <summary>
	/// A play scene: the balloon prototype out of view, the bars, the pop-ups with their buttons in a
	/// row at the bottom (animations are not played, so pop-ups stay in place), then Game and the
	/// mode's scripts in order.
	/// </summary>
	private static void BuildPlay(params Type[] scripts)
	{
		BuildCamera();
		GameObject background = BuildBackground();
		Go("HillsFrozen", background, 0, -250, 0, typeof(exSprite)).GetComponent<exSprite>().SetAlpha(0);
		// Prototypes sit at y -5000, outside the camera's view, which Host.Target skips, so only
		// clones placed in view can be tapped.
		GameObject balloon = Go("Balloon", null, 0, -5000);
		GameObject top = Go("TopBalloon", balloon, 0, 0, 0, typeof(exSprite), typeof(InvisibleBalloonBehaviour));
		// The collider is on TopBalloon, so a raycast hits that child, not the Balloon root.
		top.AddComponent<BoxCollider>().size = new Vector3(100, 130, 1);
		Go("BalloonBomb", balloon, 0, 0, -0.1f, typeof(exSprite)).SetActive(false);
		Text("BalloonTimer", balloon, 0, 0).SetActive(false);
		GameObject particles = Go("Particles", null, 0, -5000);
		foreach (string color in new[] { "red", "blue", "green", "orange", "purple", "yellow", "8ball" })
			Go(color + "Particles", particles, 0, 0, 0, typeof(ParticleSystem));
		GameObject bar = Go("InfoBar", Go("Bars"), 0, 290, -30);
		Text("TimeText", Go("Time", bar, -300, 0), 0, 0);
		Text("ScoreText", bar, 0, 0, "0");
		GameObject lifes = Go("Lifes", bar, 250, 0);
		Text("LifesLeft", lifes, 0, 0);
		for (int i = 1; i <= 3; i++)
			Go("Heart" + i, lifes, i * 40, 0, 0, typeof(exSprite));
		Button("PauseButton", bar, 440, 0);
		Go("PopText", null, 0, -5000, 0, typeof(exSpriteFont), typeof(FloatingText));
		Go("PauseOverlay", null, 0, 0, -35, typeof(exSprite));
		GameObject popUps = Go("PopUps", null, 0, 0, -40);
		// WinPop, PausePop and ScorePop share y -290, at x -310, 310 and 0. WinPop and PausePop
		// each hold a Replay, so the bare name matches two objects and a tap takes the first
		// active one in front.
		GameObject win = PopUp("WinPop", popUps, -310, -290);
		Text("ScoreCount", win, 0, 60, "0");
		Button("Replay", win, -130, 0);
		Button("WinMainMenuButton", win, 0, 0);
		Button("WinScoreButton", win, 130, 0);
		GameObject pause = PopUp("PausePop", popUps, 310, -290);
		Button("Resume", pause, -130, 0);
		Button("Replay", pause, 0, 0);
		Button("PauseMainMenuButton", pause, 130, 0);
		BuildScorePop(0, -290);
		// Game comes last, with the mode's scripts added in the order given.
		Go("Game", null, 0, 0, 0, typeof(Game)).AddComponents(scripts);
	}

	private static void BuildCamera()
	{
		Go("Main Camera", null, 0, 0, -100, typeof(Camera), typeof(DalrilinCamera));
	}

	private static GameObject BuildBackground()
	{
		GameObject background = Go("Background", null, 0, 0, 50);
		Go("Rays", background, 0, 0, 0, typeof(exSprite), typeof(CircleRaysBehaviour));
		Go("Cloud", background, -300, 200, 0, typeof(exSprite), typeof(CloudBehaviour));
		Go("Cloud", background, 200, 150, 0, typeof(exSprite), typeof(CloudBehaviour));
		return background;
	}

	/// <summary>The leaderboards: a tab a mode, each with the player's row and ten rows of the top ten.</summary>
	private static void BuildScorePop(float x, float y)
	{
		GameObject pop = Go("ScorePop", null, x, y, -40, typeof(Animation));
		Button("ScoreBackButton", pop, 0, 0);
		string[][] tabs = { new[] { "TimeAttackTap", "TimeAttackHolder" }, new[] { "DangerZoneTab", "DangerHolder" }, new[] { "EndlessTab", "EndlessHolder" } };
		foreach (string[] tab in tabs)
		{
			// Each tab holds a holder, which gives paths such as
			// ScorePop/EndlessTab/EndlessHolder/Person0/Score.
			GameObject holder = Go(tab[1], Go(tab[0], pop));
			GameObject player = Go("Player", holder);
			foreach (string field in new[] { "Position", "Name", "Score" })
				Text(field, player, 0, 0);
			for (int i = 0; i < 10; i++)
			{
				GameObject person = Go("Person" + i, holder);
				Text("Name", person, 0, 0);
				Text("Score", person, 0, 0);
			}
		}
		pop.AddComponent<Score>();
	}

	private static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, params Type[] components)
	{
		// The parent is set before localPosition, so x, y and z are relative to the parent: a
		// button at (-130, 0) in WinPop at (-310, -290), under PopUps at z -40, lands at world
		// (-440, -290, -40).
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go.AddComponents(components);
	}

	/// <summary>
	/// Components are added in array order. As an extension method, this also lets BuildPlay call
	/// AddComponents on Game.
	/// </summary>
	private static GameObject AddComponents(this GameObject go, Type[] components)
	{
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	private static GameObject Button(string name, GameObject parent, float x, float y)
	{
		GameObject button = Go(name, parent, x, y, 0, typeof(exSprite));
		// Every button takes taps through a 120 by 50 box collider, one unit deep.
		button.AddComponent<BoxCollider>().size = new Vector3(120, 50, 1);
		return button;
	}

	private static GameObject Text(string name, GameObject parent, float x, float y, string text = "")
	{
		GameObject go = Go(name, parent, x, y, 0, typeof(exSpriteFont));
		go.GetComponent<exSpriteFont>().text = text;
		return go;
	}

	private static GameObject PopUp(string name, GameObject parent, float x, float y)
	{
		return Go(name, parent, x, y, 0, typeof(Animation));
	}
}
