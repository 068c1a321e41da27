/*
 * Boots the game and holds its server calls. Awake fades the overlay in, seeds first-play
 * settings, requests an identity when no ID is stored, and starts a music object that survives
 * scene loads. Start may identify again, then loads the Menu scene. The static coroutines post
 * through request objects and record success in prefs flags that later calls read: identify stores
 * the ID and name and sets the name-sync flag, change-name runs only while that flag is clear, and
 * submit sends each mode's score while its flag is clear.
 */
using System.Xml;
using System.Collections;
using UnityEngine;

public class Main : MonoBehaviour {
	/// <summary>
	/// Load depends on this being assigned by Awake before it is called.
	/// </summary>
	public static Overlay overlay;
	public static GameObject music;

	void Awake() {
		overlay = Overlay.Find("/Overlay");
		// Setting alpha to 1 and then fading to 0 makes the scene fade in from opaque.
		overlay.Alpha = 1.0f;
		overlay.FadeTo(0.0f);
		if(Dalrilin.IsFirstPlay()){ 
			DalrilinPrefs.B["Setting Sound", false] = true; 
			DalrilinPrefs.B["Setting Music", false] = true;
			DalrilinPrefs.S["DalrilinName", null] = "Guest";
		}
		
		//Login
		if(DalrilinPrefs.S["DalrilinID", null] == null)
		Dalrilin.instance.StartCoroutine(RequestIdentify());
		
		// The track is kept in a static field so the music toggle can destroy it and start a new
		// one.
		music = DalrilinAudio.PlayMusic("Melody");
		
		DontDestroyOnLoad(music);
		
	}

	// Use this for initialization
	void Start () {

		// Awake identifies a new device; a known one with no name change pending refreshes its ID and name.
		if(DalrilinPrefs.B["DalrilinNameSync", false])
		Dalrilin.instance.StartCoroutine(RequestIdentify());
		
		// The identify coroutines run on a separate instance's StartCoroutine, not on this
		// component's, while the menu loads.
		Application.LoadLevel("Menu");
	}

	public static void Load(string name) {
		overlay.FadeTo(name);
	}
	
	/// <summary>
	/// Every device value is sent as a string; numbers and booleans go through ToString.
	/// </summary>
	public static IEnumerator RequestIdentify() {
		Debug.Log("RequestIdentify()");
		DalrilinNet.Request req = new DalrilinNet.Request();
		req.Add("deviceModel",UnityEngine.SystemInfo.deviceModel);
		req.Add("deviceName",UnityEngine.SystemInfo.deviceName);
		req.Add("deviceType",UnityEngine.SystemInfo.deviceType.ToString());
		req.Add("deviceUniqueIdentifier",UnityEngine.SystemInfo.deviceUniqueIdentifier);
		req.Add("graphicsDeviceID",UnityEngine.SystemInfo.graphicsDeviceID.ToString());
		req.Add("graphicsDeviceName",UnityEngine.SystemInfo.graphicsDeviceName);
		req.Add("graphicsDeviceVendor",UnityEngine.SystemInfo.graphicsDeviceVendor);
		req.Add("graphicsDeviceVendorID",UnityEngine.SystemInfo.graphicsDeviceVendorID.ToString());
		req.Add("graphicsDeviceVersion",UnityEngine.SystemInfo.graphicsDeviceVersion);
		req.Add("graphicsMemorySize",UnityEngine.SystemInfo.graphicsMemorySize.ToString());
		req.Add("graphicsPixelFillrate",UnityEngine.SystemInfo.graphicsPixelFillrate.ToString());
		req.Add("graphicsShaderLevel",UnityEngine.SystemInfo.graphicsShaderLevel.ToString());
		req.Add("operatingSystem",UnityEngine.SystemInfo.operatingSystem);
		req.Add("processorCount",UnityEngine.SystemInfo.processorCount.ToString());
		req.Add("processorType",UnityEngine.SystemInfo.processorType);
		req.Add("supportedRenderTargetCount",UnityEngine.SystemInfo.supportedRenderTargetCount.ToString());
		req.Add("supports3DTexture",UnityEngine.SystemInfo.supports3DTextures.ToString());
		req.Add("supportsAccelerometer",UnityEngine.SystemInfo.supportsAccelerometer.ToString());
		req.Add("supportsComputeShaders",UnityEngine.SystemInfo.supportsComputeShaders.ToString());
		req.Add("supportsGyroscope",UnityEngine.SystemInfo.supportsGyroscope.ToString());
		req.Add("supportsImageEffects",UnityEngine.SystemInfo.supportsImageEffects.ToString());
		req.Add("supportsInstancing",UnityEngine.SystemInfo.supportsInstancing.ToString());
		req.Add("supportsLocationService",UnityEngine.SystemInfo.supportsLocationService.ToString());
		req.Add("supportsRenderTextures",UnityEngine.SystemInfo.supportsRenderTextures.ToString());
		req.Add("supportsShadows",UnityEngine.SystemInfo.supportsShadows.ToString());
		req.Add("supportsVertexPrograms",UnityEngine.SystemInfo.supportsVertexPrograms.ToString());
		req.Add("supportsVibration",UnityEngine.SystemInfo.supportsVibration.ToString());
		req.Add("systemMemorySize",UnityEngine.SystemInfo.systemMemorySize.ToString());
		
		yield return(req.Post("identify"));
		// On error nothing is stored; if no ID was stored yet, the next Awake finds it still null
		// and identifies again.
		if(req.error != null) Debug.Log("RequestIdentify(): Error: "+req.error);
		else {
			Debug.Log("RequestIdentify(): OK.");
			XmlElement xml = req.xml;
			// The response is read as XML whose id and username children hold the values.
			DalrilinPrefs.S["DalrilinID", null] = xml["id"].InnerText;
			DalrilinPrefs.S["DalrilinName", null] = xml["username"].InnerText;
			DalrilinPrefs.B["DalrilinNameSync", false] = true;
		}
		yield return null;
	}

	/// <summary>
	/// Modes are sent in a fixed order, each only while its sync flag is clear. An error stops the
	/// coroutine, so later modes wait for the next call; for example, if Time Attack fails, Danger
	/// Zone and Endless are not tried.
	/// </summary>
	public static IEnumerator RequestSubmit() {
		Debug.Log("RequestSubmit()");
		if(!DalrilinPrefs.B["TimeAttackSync", false]){
			DalrilinNet.Request req = new DalrilinNet.Request();
			req.Add("id",DalrilinPrefs.S["DalrilinID", null]);
			req.Add("time_attack",DalrilinPrefs.I["TimeAttackScore",0]);
			yield return(req.Post("scores/submit"));
			if(req.error != null){ Debug.Log("RequestSubmit(): Error: "+req.error); yield break; }
			Debug.Log("RequestSubmit(): OK.");
			DalrilinPrefs.B["TimeAttackSync", false] = true;
		}

		if(!DalrilinPrefs.B["DangerZoneSync", false]){
			DalrilinNet.Request req = new DalrilinNet.Request();
			req.Add("id",DalrilinPrefs.S["DalrilinID", null]);
			req.Add("danger_zone",DalrilinPrefs.I["DangerZoneScore",0]);
			yield return(req.Post("scores/submit"));
			if(req.error != null){ Debug.Log("RequestSubmit(): Error: "+req.error); yield break; }
			Debug.Log("RequestSubmit(): OK.");
			DalrilinPrefs.B["DangerZoneSync", false] = true;
		}

		if(!DalrilinPrefs.B["EndlessSync", false]){
			DalrilinNet.Request req = new DalrilinNet.Request();
			req.Add("id",DalrilinPrefs.S["DalrilinID", null]);
			req.Add("endless",DalrilinPrefs.I["EndlessGameScore",0]);
			yield return(req.Post("scores/submit"));
			if(req.error != null){ Debug.Log("RequestSubmit(): Error: "+req.error); yield break; }
			Debug.Log("RequestSubmit(): OK.");
			DalrilinPrefs.B["EndlessSync", false] = true;
		}
	}

	public static IEnumerator RequestChangeName() {
		Debug.Log("RequestChangeName()");
		if(DalrilinPrefs.B["DalrilinNameSync", false]){ Debug.Log("RequestChangeName(): Too soon."); yield break; }
		
		DalrilinNet.Request req = new DalrilinNet.Request();
		req.Add("username",DalrilinPrefs.S["DalrilinName", null]);
		yield return(req.Post("changename"));
		// On error the flag stays clear, so a later call sends the name again.
		if(req.error != null){ Debug.Log("RequestChangeName(): Error: "+req.error); }
		else {
			Debug.Log("RequestChangeName(): OK.");
			DalrilinPrefs.B["DalrilinNameSync", false] = true;
		}
	}

}
