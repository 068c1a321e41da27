using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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

	private readonly bool _owner;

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
			_owner = true;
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
		Until(() => Application.loadedLevelName == "Menu" && DalrilinPrefs.S["DalrilinID"] != null);
	}

	public string Output { get { lock (_writer) return _output.ToString(); } }

	public void Run(params string[] commands)
	{
		foreach (string command in commands)
			Host.Execute(command);
	}

	/// <summary>Runs frames until the condition holds; fails after the given seconds of game time, and at least 5 s of real time.</summary>
	public void Until(Func<bool> condition, float seconds = 10)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int i = 0; i < seconds * 30 || clock.ElapsedMilliseconds < 5000; i++)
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

	/// <summary>Taps the first balloon that fits and is in front at its place, until one pops; before runs ahead of each tap, given the balloon.</summary>
	public void Pop(Func<GameObject, bool> fits, Action<GameObject> before)
	{
		Until(() =>
		{
			GameObject balloon = Balloon(fits);
			if (balloon == null)
				return false;
			before(balloon);
			Host.Tap(balloon.transform.GetChild(0).gameObject);
			return balloon == null;
		}, 30);
	}

	/// <summary>The first balloon in view that fits and is in front at its place, or null.</summary>
	public static GameObject Balloon(Func<GameObject, bool> fits = null)
	{
		GameObject top = Host.Target(Engine.FindAll("Balloon(Clone)/TopBalloon").Where(t => fits == null || fits(t.transform.parent.gameObject)));
		return top == null ? null : top.transform.parent.gameObject;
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
		if (_owner)
			Server.Stop();
	}
}
