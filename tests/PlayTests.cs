/*
 * Plays the game modes through a Session: Time Attack scoring and its end, same-colour chains,
 * lives in Endless and Danger Zone, pausing, the interstitial ad rules, the freeze power-up and
 * the boss. Most tests load a level with Session.Load, wait on game statics such as
 * ScoreSystem.score or LevelEnd.isPoped with Until, and tap visible balloons through Session.Pop.
 * Others build balloons with the Balloon helper and call CheckPop directly, so no input is
 * involved. Results are read back from statics and DalrilinPrefs, and the ad test opens a second
 * Session on the same device so that prefs carry over.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Counts only the lines that equal the text after trimming, so a message logged twice gives 2,
	/// and a longer line that merely contains it gives 0.
	/// </summary>
	private static int Count(string output, string line)
	{
		return output.Split('\n').Count(l => l.Trim() == line);
	}

	/// <summary>
	/// Clones the main balloon prototype at the origin at z −2, gives it a colour and registers it
	/// in BalloonSpawn.allBalloons the way the spawner would, so that scoring and chains see it;
	/// callers pop it with CheckPop.
	/// </summary>
	private static GameObject Balloon(string color)
	{
		GameObject balloon = Game.Prototypes.BalloonStuff.MainBalloon.Clone();
		balloon.transform.position = new Vector3(0, 0, -2);
		balloon.AddComponent<MoveBehaviour>().color = color;
		BalloonSpawn.allBalloons.Add(balloon);
		return balloon;
	}

	[Fact]
	public void TimeAttackScoresTapsAndEndsWithTheBestSavedAndSubmitted()
	{
		using Session s = new Session();
		s.Load("Game");
		Assert.Contains("[ad] AdMobBanner shown", s.Output);
		// A bonus balloon appears only once play is under way; waits up to 30 s for one, then pops
		// any balloon.
		s.Until(() => UnityEngine.Object.FindObjectsOfType(typeof(BonusBalloonBehaviour)).Length > 0, 30);
		s.Pop(null, b => { });
		Assert.True(ScoreSystem.score > 0);
		Assert.Equal(ScoreSystem.score.ToString(), Session.Text("InfoBar/ScoreText"));
		Assert.Contains("[sound] BalloonPop", s.Output);
		Assert.NotNull(GameObject.Find("PopText(Clone)"));

		// The round ends when the clock runs out: the time reads 0:00, the win pop-up animates in,
		// and the banner gives way to the rectangle ad.
		s.Until(() => LevelEnd.isPoped, 90);
		Assert.Equal("0:00", Session.Text("InfoBar/Time/TimeText"));
		Assert.Equal("PopInAnimation", Session.Clip("PopUps/WinPop"));
		Assert.Contains("[ad] AdMobBanner hidden", s.Output);
		Assert.Contains("[ad] AdMobIABMRect shown", s.Output);
		int score = ScoreSystem.score;
		// The score is saved at once; the sync flag becomes true only after the server accepts the
		// submit, and the pop-up counts up to the final score.
		Assert.Equal(score, DalrilinPrefs.I["TimeAttackScore"]);
		s.Until(() => Session.Text("WinPop/ScoreCount") == score.ToString() && DalrilinPrefs.B["TimeAttackSync"]);
		// Replay must reset the score and reopen the round.
		s.Run("tap Replay");
		s.Until(() => ScoreSystem.score == 0 && !LevelEnd.isPoped);
	}

	[Fact]
	public void SameColourPopsChainTheirScore()
	{
		using Session s = new Session();
		s.Load("Game");
		// Zeroing the score makes the sum exact regardless of earlier pops.
		ScoreSystem.score = 0;
		foreach (string color in new[] { "red", "red", "red", "blue" })
			Balloon(color).GetComponent<MoveBehaviour>().CheckPop();
		// Worked chain: red pops in a row score 10, 20 and 30 as the chain grows; blue breaks it
		// and starts again at 10, for a total of 70.
		Assert.Equal(10 + 20 + 30 + 10, ScoreSystem.score);
		Assert.Equal("70", Session.Text("InfoBar/ScoreText"));
	}

	[Fact]
	public void EndlessTakesAHeartForEachEscapedBalloonAndEndsOnTheFourth()
	{
		using Session s = new Session();
		s.Load("Endless");
		BalloonSpawn spawn = GameObject.Find("Game").GetComponent<BalloonSpawn>();
		spawn.timerReduction = 0.001f; // the wave interval after about 500 waves
		// Within a second the spawner lifts a near-zero interval to its floor of 0.1; the
		// configured spawn time is then restored so waves come at the normal pace.
		s.Until(() => spawn.timerReduction != 0.001f, 1);
		Assert.Equal(0.1f, spawn.timerReduction);
		spawn.timerReduction = BalloonSpawn.config.SpawnTime;
		// One pop starts play, then the test waits for a balloon to escape: lives drop to 3 and
		// Heart3 goes while the round continues.
		s.Pop(null, b => { });
		s.Until(() => EndlessLevelEnd.lifes == 3, 30);
		Assert.Null(GameObject.Find("Lifes/Heart3"));
		Assert.NotNull(GameObject.Find("Lifes/Heart2"));
		Assert.False(EndlessLevelEnd.isPoped);

		// The round ends once lives reach zero or below; Heart1 goes, and the score is saved and
		// later synced.
		s.Until(() => EndlessLevelEnd.isPoped, 60);
		Assert.True(EndlessLevelEnd.lifes <= 0);
		Assert.Null(GameObject.Find("Lifes/Heart1"));
		int score = ScoreSystem.score;
		Assert.True(score > 0);
		Assert.Equal(score, DalrilinPrefs.I["EndlessGameScore"]);
		s.Until(() => Session.Text("WinPop/ScoreCount") == score.ToString() && DalrilinPrefs.B["EndlessSync"]);
	}

	[Fact]
	public void DangerZoneEightBallsTakeLivesDefusedBombsScoreAndTheFourthLossEnds()
	{
		using Session s = new Session();
		s.Load("DangerZone");
		DangerZoneBalloonSpawn spawn = GameObject.Find("Game").GetComponent<DangerZoneBalloonSpawn>();
		// The same floor check as in Endless: the interval is raised to 0.1 within one second.
		spawn.timerReduction = 0.001f;
		s.Until(() => spawn.timerReduction != 0.001f, 1);
		Assert.Equal(0.1f, spawn.timerReduction);
		spawn.timerReduction = DangerZoneBalloonSpawn.config.SpawnTime;

		// Two fingers on two balloons in one frame pop both.
		GameObject[] pair = new[] { -200f, 200f }.Select(x =>
		{
			GameObject b = Game.Prototypes.BalloonStuff.MainBalloon.Clone();
			b.transform.position = new Vector3(x, 0, -25);
			b.AddComponent<DangerZoneMoveBehaviour>().color = "red";
			return b;
		}).ToArray();
		// The mouse goes down on the first balloon while Input.touches reports both as Began in
		// the same frame; after two frames both are destroyed, and Unity's == compares destroyed
		// objects equal to null.
		Engine.Pointer(Camera.main.WorldToScreenPoint(pair[0].transform.position), true);
		Input.touches = pair.Select(b => new Touch { position = Camera.main.WorldToScreenPoint(b.transform.position), phase = TouchPhase.Began }).ToArray();
		Host.Step(2);
		Assert.All(pair, b => Assert.True(b == null));

		// A bomb is a balloon with a BombBehaviour; an eight-ball is one coloured "8ball".
		Func<GameObject, bool> bomb = b => b.GetComponent<BombBehaviour>() != null, eightBall = b => b.GetComponent<DangerZoneMoveBehaviour>().color == "8ball";
		int lifes = 0, score = 0;
		bool defused = false, exploded = false, wasBomb = false;
		// Two rounds each tap one kind not yet tried; before records lives, score and kind just
		// ahead of the tap, so that the checks compare against those values.
		for (int i = 0; i < 2; i++)
		{
			// Whichever comes first: escaping bombs may end the round before a later one shows.
			s.Pop(b => (!defused && bomb(b)) || (!exploded && eightBall(b)), b =>
			{
				lifes = DangerZoneLevelEnd.lifes;
				score = DangerZoneScoreSystem.score;
				wasBomb = bomb(b);
			});
			// Defusing a bomb adds at least 10 points, since other pops may add more, and plays
			// the defuse sound.
			if (wasBomb)
			{
				defused = true;
				Assert.True(DangerZoneScoreSystem.score >= score + 10);
				Assert.Contains("[sound] BombDefuse", s.Output);
			}
			else
			{
				// An eight-ball costs one life and removes the heart numbered by the lives before
				// the tap.
				exploded = true;
				Assert.Equal(lifes - 1, DangerZoneLevelEnd.lifes);
				Assert.Null(GameObject.Find("Lifes/Heart" + lifes));
				Assert.Contains("[sound] Bomb", s.Output);
			}
		}

		// Lives falling below zero end the round, and its score is saved and synced.
		s.Until(() => DangerZoneLevelEnd.isLevelEnd, 120);
		Assert.True(DangerZoneLevelEnd.lifes < 0);
		Assert.Equal(DangerZoneScoreSystem.score, DalrilinPrefs.I["DangerZoneScore"]);
		s.Until(() => Session.Text("WinPop/ScoreCount") == DangerZoneScoreSystem.score.ToString() && DalrilinPrefs.B["DangerZoneSync"]);
	}

	[Fact]
	public void PauseStopsPlayUntilResumedAndIsRefusedOnceTheRoundEnded()
	{
		using Session s = new Session();
		// The Endless round is left to run out within 90 s; once it has ended, the pause button
		// has no effect.
		s.Load("Endless");
		s.Until(() => EndlessLevelEnd.isPoped, 90);
		s.Run("tap PauseButton");
		Assert.False(PauseBehaviour.isPaused);

		s.Load("Game");
		// Waits for a balloon in view, so that there is a position to compare while paused.
		s.Until(() => Session.Balloon() != null);
		s.Run("tap PauseButton");
		Assert.True(PauseBehaviour.isPaused);
		Assert.Equal("PopInAnimation", Session.Clip("PopUps/PausePop"));
		Assert.NotNull(GameObject.Find("PauseOverlay"));
		// While paused, a second of waiting neither moves the balloon nor spawns any new ones.
		GameObject balloon = BalloonSpawn.allBalloons[0];
		Vector3 position = balloon.transform.position;
		int balloons = BalloonSpawn.allBalloons.Count;
		s.Run("wait 1");
		Assert.Equal(position, balloon.transform.position);
		Assert.Equal(balloons, BalloonSpawn.allBalloons.Count);

		// Resume lets the balloon move again; "suspend" pauses on its own, and Escape while paused
		// returns to the menu.
		s.Run("tap Resume", "wait 0.2");
		Assert.False(PauseBehaviour.isPaused);
		Assert.NotEqual(position, balloon.transform.position);
		s.Run("suspend");
		Assert.True(PauseBehaviour.isPaused);
		s.Run("key Escape", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void InterstitialsShowOnEveryThirdPlayOutsideTheTimeLimitOverTheNetworksInOrder()
	{
		using Session first = new Session();
		using Session s = new Session(first);
		// A play count of 3 is a multiple of three, so an interstitial shows; 6 is one too, but it
		// falls inside the time limit after the last ad, so nothing more shows.
		DalrilinPrefs.I["TimePlayed"] = 3;
		Game.ShowAd();
		Assert.Contains("[ad] AdMobIABMRect shown", s.Output);
		Assert.Equal(1, Count(s.Output, "[ad] Chartboost interstitial"));
		DalrilinPrefs.I["TimePlayed"] = 6;
		Game.ShowAd();
		Assert.Equal(1, Count(s.Output, "[ad] Chartboost interstitial"));

		// Moving the last-ad time back 121 s clears the limit. Count 7 is not a multiple of three,
		// so nothing shows. With Chartboost at 0 and AdMob at 100, count 9 then goes to AdMob.
		DalrilinPrefs.I["DalrilinAd:LastTime"] -= 121;
		DalrilinPrefs.I["TimePlayed"] = 7;
		Game.ShowAd();
		DalrilinAd.instance.ChartboostChance = 0;
		DalrilinAd.instance.AdMobChance = 100;
		DalrilinPrefs.I["TimePlayed"] = 9;
		Game.ShowAd();
		Assert.Equal(1, Count(s.Output, "[ad] Chartboost interstitial"));
		Assert.Equal(1, Count(s.Output, "[ad] AdMob interstitial"));

		// ShowNaglosity is false until its banner has loaded; after Request it returns true, and
		// within half a second the ad is at (0, 0, −8).
		Assert.False(DalrilinAd.ShowNaglosity());
		GameObject naglosity = GameObject.Find("AdMobNaglosity");
		naglosity.GetComponent<AdMobBanner>().Request();
		Assert.True(DalrilinAd.ShowNaglosity());
		s.Run("wait 0.5");
		Assert.Equal(new Vector3(0, 0, -8), naglosity.transform.position);
	}

	[Fact]
	public void FreezeSlowsTheVisibleBalloonsAndStopsTheClockForTenSeconds()
	{
		using Session s = new Session();
		s.Load("Game");
		GameObject balloon = null;
		// Clear of the side edges, so that it does not drift out of view and go.
		s.Until(() => (balloon = Session.Balloon(b => b.transform.position.y > -100 && b.transform.position.y < 100 && Math.Abs(b.transform.position.x) < 300)) != null, 20);
		MoveBehaviour move = balloon.GetComponent<MoveBehaviour>();
		LevelEnd level = GameObject.Find("Game").GetComponent<LevelEnd>();
		// A blue balloon with the freeze behaviour is popped directly rather than tapped.
		GameObject freeze = Balloon("blue");
		freeze.AddComponent<FreezeBalloonBehaviour>();
		s.Run("wait 0.1");
		freeze.GetComponent<MoveBehaviour>().CheckPop();
		s.Run("wait 0.1");
		Assert.True(FreezeBehaviour.isFreezed);
		// During the freeze the level clock stands still and the chosen balloon moves at 30 % of
		// its start speed, so in one second its y changes by StartSpeed × 0.3, checked to whole
		// units; the hills sprite is faded almost fully in.
		float time = level.time, y = balloon.transform.position.y;
		s.Run("wait 1");
		Assert.Equal(time, level.time);
		Assert.Equal(move.StartSpeed * 0.3f, balloon.transform.position.y - y, 0);
		Assert.True(Game.Prototypes.BalloonStuff.Hills.GetComponent<exSprite>().color.a > 0.9f);

		// Within ten seconds the freeze lifts, the clock runs again, and the hills fade back out
		// within three.
		s.Until(() => !FreezeBehaviour.isFreezed, 10);
		Assert.True(level.time < time);
		s.Until(() => Game.Prototypes.BalloonStuff.Hills.GetComponent<exSprite>().color.a < 0.05f, 3);
	}

	[Fact]
	public void TheBossComesAtTenSecondsLeftTakesTwentyOneTapsAndReleasesTenBalloons()
	{
		using Session s = new Session();
		s.Load("Game");
		// With 10.1 s left, the boss spawns as the clock passes 10 s, within one second.
		GameObject.Find("Game").GetComponent<LevelEnd>().time = 10.1f;
		s.Until(() => UnityEngine.Object.FindObjectsOfType(typeof(BossBehaviour)).Length == 1, 1);
		GameObject boss = ((BossBehaviour)UnityEngine.Object.FindObjectsOfType(typeof(BossBehaviour))[0]).gameObject;
		s.Run("wait 0.1");
		MoveBehaviour move = boss.GetComponent<MoveBehaviour>();
		int score = ScoreSystem.score, balloons = BalloonSpawn.allBalloons.Count;
		// Twenty pops leave the boss standing; the twenty-first pops it for 200 points and adds
		// ten balloons to allBalloons.
		for (int i = 0; i < 20; i++)
			move.CheckPop();
		Assert.False(move.isPoped);
		move.CheckPop();
		Assert.True(move.isPoped);
		Assert.Equal(score + 200, ScoreSystem.score);
		Assert.Equal(balloons + 10, BalloonSpawn.allBalloons.Count);
	}
}
