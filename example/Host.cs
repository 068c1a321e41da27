// The host (what the engine does for the game): starts the game at scene Main with the game server's
// address from its first argument, runs frames in real time at 30 a second and reads commands, one a
// line, from standard input: tap NAME|PATH, key Escape, type TEXT, wait SECONDS, show [PATH],
// suspend, resume. End of input quits.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1f / 30;

	/// <summary>Milliseconds of real time a frame takes at the least; tests lower it to play faster.</summary>
	public static int FrameMilliseconds = 33;

	private static readonly Stopwatch _clock = Stopwatch.StartNew();

	public static void Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.WriteLine("usage: dotnet run --project example -- http://127.0.0.1:PORT/");
			return;
		}
		Start(args[0]);
		BlockingCollection<string> commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();
		while (!Engine.HasQuit && !commands.IsCompleted)
		{
			if (commands.TryTake(out string command))
				Execute(command);
			else
				Step(1);
		}
	}

	/// <summary>Starts the game at scene Main, its server at the given address.</summary>
	public static void Start(string server)
	{
		Scenes.Register(server);
		Engine.Start("Main");
	}

	/// <summary>Runs frames, each taking at least FrameMilliseconds of real time.</summary>
	public static void Step(int frames)
	{
		for (int i = 0; i < frames && !Engine.HasQuit; i++)
		{
			long end = _clock.ElapsedMilliseconds + FrameMilliseconds;
			Engine.Frame(FrameTime);
			int left = (int)(end - _clock.ElapsedMilliseconds);
			if (left > 0)
				Thread.Sleep(left);
		}
	}

	public static void Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "tap":
				Tap(arg);
				break;
			case "key":
				Engine.Key(Enum.Parse<KeyCode>(arg));
				Step(1);
				break;
			case "type":
				if (TouchScreenKeyboard.visible == null)
					Console.WriteLine("no keyboard is open");
				else
				{
					TouchScreenKeyboard.visible.text = arg;
					TouchScreenKeyboard.visible.done = true;
					TouchScreenKeyboard.visible = null;
				}
				Step(1);
				break;
			case "wait":
				Step((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime));
				break;
			case "show":
				Show(arg);
				break;
			case "suspend":
			case "resume":
				Engine.ApplicationPause(words[0] == "suspend");
				Step(1);
				break;
			case "":
				break;
			default:
				Console.WriteLine("commands: tap NAME|PATH, key Escape, type TEXT, wait SECONDS, show [PATH], suspend, resume");
				break;
		}
	}

	/// <summary>A tap on the first active match inside the view that is in front at its place: a frame pressed, then a frame released, as on a phone.</summary>
	public static void Tap(string path)
	{
		GameObject target = Target(Engine.FindAll(path));
		if (target == null)
			Console.WriteLine("no " + path + " in view");
		else
			Tap(target);
	}

	public static void Tap(GameObject target)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Engine.Pointer(point, true);
		Step(1);
		Engine.Pointer(point, false);
		Step(1);
	}

	/// <summary>
	/// The first object inside the view that is in front at its place. Buttons lie in front of the
	/// balloons, so a balloon over a button is passed over: its pop would leave the release to the button.
	/// </summary>
	public static GameObject Target(IEnumerable<GameObject> candidates)
	{
		Camera camera = Camera.main;
		return candidates.FirstOrDefault(go => camera.InView(go.transform.position)
			&& Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(go.transform.position)), out RaycastHit hit) && hit.transform.gameObject == go);
	}

	/// <summary>Prints the path and text of every active text under the path that is not empty, and each pop-up's last animation.</summary>
	public static void Show(string path)
	{
		var roots = path == string.Empty ? Engine.FindAll(string.Empty).Where(go => go.transform.parent == null) : Engine.FindAll(path);
		foreach (GameObject root in roots.ToArray())
			ShowTree(root);
	}

	private static void ShowTree(GameObject go)
	{
		if (!go.activeInHierarchy)
			return;
		exSpriteFont font = go.GetComponent<exSpriteFont>();
		if (font != null && font.text != string.Empty)
			Console.WriteLine(go + ": " + font.text);
		Animation animation = go.GetComponent<Animation>();
		if (animation != null && animation.clip != null)
			Console.WriteLine(go + " [" + animation.clip + "]");
		for (int i = 0; i < go.transform.childCount; i++)
			ShowTree(go.transform.GetChild(i).gameObject);
	}
}
