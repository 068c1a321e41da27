using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game through the host's scenes, with the server stand-in on a loopback port,
/// frames run ten times as fast as in real time; what the game prints is kept in Output.
/// </summary>
public sealed class Session : IDisposable
{
	private static readonly TextWriter _console = Console.Out;
	private readonly StringWriter _output = new StringWriter();
	private readonly TextWriter _writer;

	public GameServer Server;
	public string Url;

	/// <summary>A start on a new device, or, given the last session, a second start on the same device and server.</summary>
	public Session(Session last = null)
	{
		if (last == null)
		{
			File.Delete("PlayerPrefs.txt");
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			Server = GameServer.Start(Url);
		}
		else
		{
			Server = last.Server;
			Url = last.Url;
		}
		_writer = TextWriter.Synchronized(_output);
		Console.SetOut(_writer);
		Host.FrameMilliseconds = 3;
		Host.Start(Url);
		Until(() => Application.loadedLevelName == "Menu");
		Host.Step(1);
	}

	public string Output { get { lock (_writer) return _output.ToString(); } }

	public void Run(params string[] commands)
	{
		foreach (string command in commands)
			Host.Execute(command);
	}

	/// <summary>Runs frames until the condition holds; fails after the given seconds of game time.</summary>
	public void Until(Func<bool> condition, float seconds = 10)
	{
		for (int i = 0; i < seconds * 30; i++)
		{
			if (condition())
				return;
			Host.Step(1);
		}
		Assert.Fail("not reached in " + seconds + " s; output:\n" + Output);
	}

	public void Load(string level)
	{
		Application.LoadLevel(level);
		Host.Step(2);
	}

	/// <summary>Taps the first balloon in view that fits, brought to the front, until the condition holds.</summary>
	public void TapUntil(Func<GameObject, bool> fits, Func<bool> condition)
	{
		Until(() =>
		{
			GameObject balloon = Balloon(fits);
			if (balloon != null)
			{
				balloon.SetZ(-25);
				TapAt(balloon);
			}
			return condition();
		}, 30);
	}

	/// <summary>A tap on one object: a frame pressed, then a frame released.</summary>
	public static void TapAt(GameObject go)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(go.transform.position);
		Engine.Pointer(point, true);
		Host.Step(1);
		Engine.Pointer(point, false);
		Host.Step(1);
	}

	/// <summary>The first balloon (the parent of a TopBalloon in view) that fits, or null.</summary>
	public static GameObject Balloon(Func<GameObject, bool> fits = null)
	{
		foreach (GameObject top in Engine.FindAll("TopBalloon"))
		{
			Vector3 p = Camera.main.WorldToScreenPoint(top.transform.position);
			GameObject balloon = top.transform.parent.gameObject;
			if (p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height && (fits == null || fits(balloon)))
				return balloon;
		}
		return null;
	}

	public static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<exSpriteFont>().text;
	}

	public static string Clip(string path)
	{
		return GameObject.Find(path).GetComponent<Animation>().clip;
	}

	public void Dispose()
	{
		Console.SetOut(_console);
	}
}
