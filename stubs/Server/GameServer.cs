// Game server stand-in (not the studio's server): identify, changename, scores/submit, scores/get
// and analytics over HttpListener, answering in XML from what it was sent. Players are kept in
// memory by device (udid). Start: dotnet run --project stubs/Server -- http://127.0.0.1:PORT/
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

public class GameServer
{
	private class Player
	{
		public int Id;
		public string Username = "Guest";
		public Dictionary<string, int> Best = new Dictionary<string, int>();
	}

	private static readonly string[] Modes = { "time_attack", "danger_zone", "endless" };

	private readonly HttpListener _listener = new HttpListener();
	private string _root;
	private readonly Dictionary<string, Player> _players = new Dictionary<string, Player>();

	public static void Main(string[] args)
	{
		GameServer server = Start(args[0]);
		Console.WriteLine("Game server stand-in at " + args[0]);
		Thread.Sleep(Timeout.Infinite);
		server.Stop();
	}

	public static GameServer Start(string prefix)
	{
		GameServer server = new GameServer();
		server._listener.Prefixes.Add(prefix);
		server._root = new Uri(prefix).AbsolutePath;
		server._listener.Start();
		new Thread(server.Serve) { IsBackground = true }.Start();
		return server;
	}

	public void Stop()
	{
		if (_listener.IsListening)
			_listener.Close();
	}

	private void Serve()
	{
		while (_listener.IsListening)
		{
			try
			{
				HttpListenerContext context = _listener.GetContext();
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				XElement answer;
				lock (_players)
					answer = Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body)["request"]);
				byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting));
				context.Response.ContentType = "text/xml";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException || e is InvalidOperationException)
			{
				// Stopped, or the client went away: the next request is served as usual.
			}
		}
	}

	/// <summary>The request field holds Base64 of the query: appID, udid, the call's fields, time, accessToken.</summary>
	private XElement Answer(string path, string request)
	{
		if (request == null)
			return Error("no request");
		NameValueCollection query = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Convert.FromBase64String(request)));
		string udid = query["udid"], call = path.Substring(_root.Length);
		Console.WriteLine("[server] " + call + " from " + udid);
		if (udid == null)
			return Error("no udid");
		_players.TryGetValue(udid, out Player player);
		switch (call)
		{
			case "identify":
				if (player == null)
					_players[udid] = player = new Player { Id = _players.Count + 1 };
				return new XElement("r", new XElement("id", player.Id), new XElement("username", player.Username));
			case "changename":
				if (player == null || string.IsNullOrEmpty(query["username"]))
					return Error(player == null ? "unknown player" : "no username");
				player.Username = query["username"];
				return Ok();
			case "scores/submit":
				player = ById(query["id"]);
				string mode = Modes.FirstOrDefault(m => query[m] != null);
				if (player == null || mode == null || !int.TryParse(query[mode], out int score))
					return Error(player == null ? "unknown player" : "no score");
				player.Best[mode] = Math.Max(score, player.Best.GetValueOrDefault(mode));
				return Ok();
			case "scores/get":
				player = ById(query["id"]);
				if (player == null)
					return Error("unknown player");
				return new XElement("r", Modes.Select(m => Board(m, player)));
			case "analytics":
				string[] events = query.AllKeys.Where(k => k != null && k.StartsWith("e[")).ToArray();
				if (events.Length == 0)
					return Error("no events");
				Console.WriteLine("[server] events: " + string.Join(", ", events.Select(k => k + "=" + query[k])));
				return Ok();
		}
		return Error("unknown call " + call);
	}

	private Player ById(string id) { return _players.Values.FirstOrDefault(p => p.Id.ToString() == id); }

	/// <summary>A mode's board: the player's place and best, and the top ten, best first.</summary>
	private XElement Board(string mode, Player player)
	{
		Player[] ranked = _players.Values.Where(p => p.Best.ContainsKey(mode)).OrderByDescending(p => p.Best[mode]).ToArray();
		int score = player.Best.GetValueOrDefault(mode);
		return new XElement(mode,
			new XElement("place", ranked.Count(p => p.Best[mode] > score) + 1),
			new XElement("score", score),
			new XElement("top10", ranked.Take(10).Select(p => new XElement("e", new XElement("username", p.Username), new XElement("score", p.Best[mode])))));
	}

	private static XElement Ok() { return new XElement("r", new XElement("success", "ok")); }

	private static XElement Error(string why) { return new XElement("r", new XElement("error", why)); }
}
