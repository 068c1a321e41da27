/*
 * Exercises the shared framework through a Session: the signed, Base64-wrapped POST that
 * DalrilinNet.Request sends and how it reads replies, the on-screen console log, press, click and
 * release delivery in the UI layer, camera fitting across scenes, and the menu background's
 * drifting cloud and turning rays. Most tests open a Session, which waits for the menu, then
 * advance frames with Until or Run. The camera test instead builds its own scene and drives Engine
 * and Host directly. The request test points DalrilinNet at a local HttpListener so that it can
 * read each raw request and write the reply by hand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	/// <summary>
	/// Each Update throws, so the test can show that an exception raised during a frame reaches the
	/// console with its trace while the game keeps running.
	/// </summary>
	private class Thrower : MonoBehaviour
	{
		private void Update() { throw new InvalidOperationException("boom"); }
	}

	/// <summary>
	/// Records the callbacks the UI layer invokes on it, so the test can compare their exact order.
	/// </summary>
	private class Control : UIComponent
	{
		public List<string> calls = new List<string>();

		public override void OnPress() { calls.Add("press"); }

		public override void OnClick() { calls.Add("click"); }

		public override void OnRelease() { calls.Add("release"); }
	}

	/// <summary>
	/// Collects the component passed to each UI-wide OnClick, to check that a click on a control is
	/// also sent to every UI object.
	/// </summary>
	private class Receiver : UI
	{
		public List<UIComponent> clicks = new List<UIComponent>();

		public override void OnClick(UIComponent component) { clicks.Add(component); }
	}

	[Fact]
	public void RequestPostsTheSignedQueryInBase64AndReadsTheServersError()
	{
		using Session s = new Session();
		// The start's own requests are over: the fetch, and the analytics, whose queue stays empty.
		s.Until(() => s.Output.Contains("RequestGet(): ") && s.Output.Contains("DalrilinAnalytics: Logged."), 15);
		// The listener sits under the session's address plus "capture/"; pointing dorvoLia at it
		// sends the next requests here, so the test can read each body and choose the reply.
		HttpListener capture = new HttpListener();
		string url = s.Url + "capture/";
		capture.Prefixes.Add(url);
		capture.Start();
		DalrilinNet.instance.dorvoLia = url;

		DalrilinNet.Request request = new DalrilinNet.Request();
		request.Add("id", 7);
		request.Add("name", "A b&c=d");
		request.Add("ok", true);
		WWW www = request.Post("scores/get");
		// GetContext blocks until the posted request reaches the listener; the reply is written
		// before any frame is stepped, and Until then runs frames until the WWW is done.
		HttpListenerContext context = capture.GetContext();
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		// An XML reply with an error element, whose text the request must expose as its error.
		byte[] answer = Encoding.UTF8.GetBytes("<r><error>nope</error></r>");
		context.Response.OutputStream.Write(answer, 0, answer.Length);
		context.Response.Close();
		s.Until(() => www.isDone);
		DalrilinNet.Request page = new DalrilinNet.Request();
		WWW pageWww = page.Post("scores/get");
		HttpListenerContext pageContext = capture.GetContext();
		// An HTML page instead of XML, which must be reported as a malformed response rather than
		// parsed.
		byte[] html = Encoding.UTF8.GetBytes("<html><body>Bad Gateway<br></body></html>");
		pageContext.Response.OutputStream.Write(html, 0, html.Length);
		pageContext.Response.Close();
		s.Until(() => pageWww.isDone);
		capture.Close();

		Assert.Equal("/capture/scores/get", context.Request.Url.AbsolutePath);
		// The form field "request" holds Base64 of a UTF-8 query string; decoding both layers
		// recovers the fields, and "A b&c=d" comes back whole only if it was escaped inside the
		// query.
		string query = Encoding.UTF8.GetString(Convert.FromBase64String(HttpUtility.ParseQueryString(body)["request"]));
		var fields = HttpUtility.ParseQueryString(query);
		// The order is fixed: appID and udid first, then the added fields in insertion order, then
		// time and the token derived from it.
		Assert.Equal(new[] { "appID", "udid", "id", "name", "ok", "time", "accessToken" }, fields.AllKeys);
		Assert.Equal("balloons", fields["appID"]);
		Assert.Equal("A b&c=d", fields["name"]);
		// A bool true is sent as "1".
		Assert.Equal("1", fields["ok"]);
		// The token is the SHA-1 of appID, a key the host holds, the device id and the sent time,
		// concatenated in that order; recomputing it from the received time checks the signature.
		Assert.Equal(("balloons" + "host-secret" + SystemInfo.deviceUniqueIdentifier + fields["time"]).ToSHA1(), fields["accessToken"]);
		Assert.Equal("nope", request.error);
		Assert.Equal("Malformed response.", page.error);
	}

	[Fact]
	public void LogKeepsTheNewestWholeLinesOnTheConsoleWithExceptionTraces()
	{
		using Session s = new Session();
		// Two 600-character lines and a short one overflow the console; the text must begin at the
		// b line, so the oldest line is dropped whole rather than cut.
		Debug.Log(new string('a', 600));
		Debug.Log(new string('b', 600));
		Debug.Log("c");
		string console = Session.Text("/Console");
		Assert.StartsWith(new string('b', 600) + "\nc\n", console);

		// Once the Thrower is added, every frame throws; the console must show the type, the
		// message and a trace marker, and the level stays Menu.
		new GameObject("Thrower").AddComponent<Thrower>();
		s.Run("wait 0.1");
		Assert.Contains("System.InvalidOperationException: boom\n ** TRACE ** ", Session.Text("/Console"));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void UiSendsPressClickAndReleaseToTheControlAndClicksToEveryReceiver()
	{
		using Session s = new Session();
		GameObject go = new GameObject("TestControl");
		go.transform.position = new Vector3(300, -290, -60);
		go.AddComponent<BoxCollider>().size = new Vector3(60, 40, 1);
		Control control = go.AddComponent<Control>();
		Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();

		// A tap presses and releases over the control, which gives press, click and release in
		// that order; the click also reaches the Receiver.
		s.Run("tap TestControl");
		Assert.Equal(new[] { "press", "click", "release" }, control.calls);
		Assert.Equal(new UIComponent[] { control }, receiver.clicks);

		control.calls.Clear();
		// This presses on the control and releases at a far corner. Leaving the control before
		// release gives press and release with no click, so the receiver keeps only the one click
		// from the tap.
		Vector3 point = Camera.main.WorldToScreenPoint(go.transform.position);
		Engine.Pointer(point, true);
		Host.Step(1);
		Engine.Pointer(new Vector3(5, 5, 0), false);
		Host.Step(1);
		Assert.Equal(new[] { "press", "release" }, control.calls);
		Assert.Single(receiver.clicks);
	}

	[Fact]
	public void CameraFitsTheDesignToTallScreensAndIsKeptAcrossScenes()
	{
		// A scene built in code: a 600×1000 design aligned to the top, plus a sprite whose render
		// camera is checked after a reload.
		Engine.RegisterScene("Fit", () =>
		{
			GameObject go = new GameObject("Main Camera");
			go.AddComponent<Camera>();
			DalrilinCamera fit = go.AddComponent<DalrilinCamera>();
			fit.Width = 600;
			fit.Height = 1000;
			fit.Alignment = DalrilinCamera.Align.Top;
			new GameObject("Sprite").AddComponent<exSprite>();
		});
		Engine.Start("Fit");
		// At 768×1024 the aspect is 0.75, so showing the 600-unit width needs a view 800 units
		// high, and orthographicSize is 400; aligning the top to the design top at 500 puts the
		// camera centre at 500 − 400 = 100.
		Screen.SetResolution(768, 1024, true);
		Host.Step(1);
		Camera camera = Camera.main;
		Assert.Equal(400, camera.orthographicSize, 3);
		Assert.Equal(100, camera.transform.position.y, 3);

		// After the reload the first camera must still be Camera.main, and the new sprite must
		// render through it rather than through the camera the scene script creates again.
		Application.LoadLevel("Fit");
		Host.Step(2);
		Assert.Same(camera, Camera.main);
		Assert.Same(camera, GameObject.Find("Sprite").GetComponent<exSprite>().renderCamera);
	}

	[Fact]
	public void CloudsDriftBackAndForthAndRaysTurn()
	{
		using Session s = new Session();
		GameObject cloud = GameObject.Find("Background/Cloud"), rays = GameObject.Find("Background/Rays");
		Vector3 start = cloud.transform.position;
		s.Run("wait 1");
		Assert.NotEqual(start, cloud.transform.position);
		Assert.True(rays.transform.eulerAngles.z > 5);
		// Over thirty one-second waits the test tracks the cloud's x range and whether it ever
		// moved left, which shows a back-and-forth drift spanning 60 to 120 units.
		float min = start.x, max = start.x;
		bool back = false;
		for (int i = 0; i < 30; i++)
		{
			float x = cloud.transform.position.x;
			s.Run("wait 1");
			back |= cloud.transform.position.x < x;
			min = Math.Min(min, cloud.transform.position.x);
			max = Math.Max(max, cloud.transform.position.x);
		}
		Assert.True(back);
		Assert.InRange(max - min, 60, 120);
	}
}
