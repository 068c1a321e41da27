/*
 * Covers start-up and the menu: first-run defaults and identification, the menu's pop-ups and
 * quitting, the sound and music options, the player name, the leaderboards with pending score
 * submits, and the analytics queue. Many tests open a second Session on the first one's device and
 * server to check what survives a restart, such as prefs, the name held by the server, and queued
 * events. Some stop the server, or send requests to a local HttpListener, to make calls fail or to
 * hold them open.
 */
using System.Collections;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootSetsTheFirstPlayDefaultsIdentifiesAndLoadsTheMenu()
	{
		using Session first = new Session();
		// Waits for an ID and for the fade overlay to clear; a fresh server hands out ID "1", and
		// the first run sets the name Guest, turns sound and music on, and loops the melody.
		first.Until(() => DalrilinPrefs.S["DalrilinID"] != null && Main.overlay.Alpha == 0);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Dalrilin.IsFirstPlay());
		Assert.True(DalrilinPrefs.B["Setting Sound"] && DalrilinPrefs.B["Setting Music"]);
		Assert.Equal("1", DalrilinPrefs.S["DalrilinID"]);
		Assert.Equal("Guest", DalrilinPrefs.S["DalrilinName"]);
		Assert.Contains("[sound] Melody (loop)", first.Output);

		using Session second = new Session(first);
		// A second start on the same device no longer counts as a first play.
		Assert.False(Dalrilin.IsFirstPlay());
	}

	[Fact]
	public void MenuOpensAndClosesItsPopUpsQuitsAndStartsAMode()
	{
		using Session first = new Session();
		first.Run("tap PlayButton");
		Assert.Equal("PopInAnimation", Session.Clip("PopUps/PlayPop"));
		// PlayBack closes the play pop-up and removes its own button; Escape closes options; More
		// opens the developer's store page.
		first.Run("tap PlayBackButton");
		Assert.Equal("PopOutAnimation", Session.Clip("PopUps/PlayPop"));
		Assert.Null(GameObject.Find("Buttons/PlayBackButton"));
		first.Run("tap OptionsButton", "key Escape", "tap MoreButton");
		Assert.Equal("PopOutAnimation", Session.Clip("PopUps/OptionsPop"));
		Assert.Contains("[open] https://play.google.com/store/apps/developer?id=Example+Studio", first.Output);
		// Escape on the bare menu quits, and no banner has shown because no mode was started.
		first.Run("key Escape");
		Assert.True(Engine.HasQuit);
		Assert.DoesNotContain("[ad] AdMobBanner shown", first.Output);

		using Session second = new Session(first);
		// On the next start, choosing Endless shows the banner, loads the level and logs a Play
		// event with mode 2.
		second.Run("tap PlayButton", "tap Endless");
		Assert.Contains("[ad] AdMobBanner shown", second.Output);
		second.Until(() => Application.loadedLevelName == "Endless");
		second.Until(() => second.Output.Contains("e[Play][mode]=2"));
	}

	[Fact]
	public void OptionsToggleSoundAndMusicAndRememberThem()
	{
		using Session first = new Session();
		first.Run("tap OptionsButton", "tap SoundButtonOptions", "tap MusicButtonOptions");
		// Sound off shows on its label and music off on its sprite name; turning music off stops
		// the melody.
		Assert.Equal("Off", Session.Text("OptionsPop/SoundButtonOptions/Label"));
		Assert.Equal("Off", GameObject.Find("OptionsPop/MusicButtonOptions").GetComponent<exSprite>().spriteName);
		Assert.False(DalrilinPrefs.B["Setting Sound"]);
		Assert.Contains("[sound] Melody stops", first.Output);

		using Session second = new Session(first);
		// The next start keeps music off: no melody plays until it is turned on again.
		second.Run("tap OptionsButton");
		Assert.Equal("Off", Session.Text("OptionsPop/MusicButtonOptions/Label"));
		Assert.DoesNotContain("[sound] Melody", second.Output);
		second.Run("tap MusicButtonOptions");
		Assert.Equal("On", Session.Text("OptionsPop/MusicButtonOptions/Label"));
		Assert.Contains("[sound] Melody (loop)", second.Output);
	}

	[Fact]
	public void PlayerNameTakesOneToTenCharactersAndIsSent()
	{
		using Session first = new Session();
		// Empty text and an 11-character text are both refused, and a cancelled keyboard drops
		// "Bob", so the name stays Guest; "Alice" fits the 1 to 10 range and is sent.
		first.Run("tap OptionsButton", "tap PlayerName", "type ", "tap PlayerName", "type Abcdefghijk", "tap PlayerName");
		TouchScreenKeyboard.visible.text = "Bob";
		TouchScreenKeyboard.visible.wasCanceled = true;
		first.Run("wait 0.1");
		Assert.Equal("Guest", Session.Text("OptionsPop/PlayerName"));
		first.Run("tap PlayerName", "type Alice");
		Assert.Equal("Alice", Session.Text("OptionsPop/PlayerName"));
		first.Until(() => first.Output.Contains("RequestChangeName(): OK."));

		// A new start takes the name that the server holds.
		using Session second = new Session(first);
		// Once identified, the new start replaces its stored name with the one the server returns.
		second.Until(() => second.Output.Contains("RequestIdentify(): OK."));
		Assert.Equal("Alice", DalrilinPrefs.S["DalrilinName"]);
	}

	[Fact]
	public void LeaderboardsSendPendingScoresThenFillAndKeepTheirRowsWhenTheFetchFails()
	{
		using Session first = new Session();
		// A score of 120 is left unsynced; the second start submits it, and the menu's leaderboard
		// then shows Guest first with 120.
		DalrilinPrefs.I["TimeAttackScore"] = 120;
		DalrilinPrefs.B["TimeAttackSync"] = false;

		using Session second = new Session(first);
		second.Until(() => DalrilinPrefs.B["TimeAttackSync"]);
		second.Load("Menu");
		second.Until(() => Session.Text("ScorePop/TimeAttackTap/TimeAttackHolder/Person0/Score") == "120");
		second.Run("tap ScoresButton");
		Assert.Equal("PopInAnimation", Session.Clip("ScorePop"));
		Assert.Equal("Guest", Session.Text("TimeAttackHolder/Person0/Name"));
		Assert.Equal("1", Session.Text("TimeAttackHolder/Player/Position"));

		// Waits for the analytics queue to empty so that stopping the server affects only the
		// fetch; the failed fetch leaves the filled rows as they were.
		second.Until(() => ((IList)DalrilinPrefs.O["DalrilinAnalytics"]).Count == 0, 15);
		second.Server.Stop();
		second.Load("Menu");
		second.Until(() => second.Output.Contains("RequestGet(): Error."));
		Assert.Equal("120", Session.Text("TimeAttackHolder/Person0/Score"));

		// The fetch goes out only once the pending submit is answered.
		HttpListener capture = new HttpListener();
		// Requests now go to a local listener and the score is marked unsynced again; on loading
		// the menu the submit arrives first, and the fetch stays unsent for a second until the
		// submit receives a success reply.
		capture.Prefixes.Add(second.Url + "capture/");
		capture.Start();
		DalrilinNet.instance.dorvoLia = second.Url + "capture/";
		DalrilinPrefs.B["TimeAttackSync"] = false;
		second.Load("Menu");
		Task<HttpListenerContext> submit = capture.GetContextAsync();
		Assert.True(submit.Wait(5000));
		Task<HttpListenerContext> fetch = capture.GetContextAsync();
		second.Run("wait 1");
		Assert.False(fetch.IsCompleted);
		byte[] ok = Encoding.UTF8.GetBytes("<r><success>ok</success></r>");
		submit.Result.Response.OutputStream.Write(ok, 0, ok.Length);
		submit.Result.Response.Close();
		second.Until(() => fetch.IsCompleted);
		Assert.EndsWith("/scores/submit", submit.Result.Request.Url.AbsolutePath);
		Assert.EndsWith("/scores/get", fetch.Result.Request.Url.AbsolutePath);
		capture.Close();
	}

	[Fact]
	public void AnalyticsAreQueuedSentOnceIdentifiedAndKeptWhileTheServerFails()
	{
		using Session first = new Session();
		// The Bootup event is sent once the device is identified, and the queue kept in prefs then
		// empties.
		first.Until(() => first.Output.Contains("DalrilinAnalytics: Logged."), 15);
		Assert.Contains("e[Bootup]=", first.Output);
		Assert.Empty((IList)DalrilinPrefs.O["DalrilinAnalytics"]);

		first.Server.Stop();
		// With the server down, a new event fails to send and stays as the single queued entry.
		DalrilinAnalytics.Log("Test");
		first.Until(() => first.Output.Contains("DalrilinAnalytics: Failed to send event data."), 15);
		Assert.Single((IList)DalrilinPrefs.O["DalrilinAnalytics"]);

		// A fresh server on the same URL lets the next start send the kept event and empty the
		// queue.
		first.Server = GameServer.Start(first.Url);
		using Session second = new Session(first);
		second.Until(() => second.Output.Contains("e[Test]="), 15);
		second.Until(() => ((IList)DalrilinPrefs.O["DalrilinAnalytics"]).Count == 0);
	}
}
