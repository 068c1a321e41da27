// Ad SDK stand-ins (not the SDKs): Chartboost, AdMob, Tap for Tap and Tapjoy. An ad that is shown
// prints one line, what a player would see; nothing is fetched.
using System;
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		private static bool _cached;

		public static void init() { }

		public static void cacheInterstitial(string location) { _cached = true; }

		/// <summary>
		/// The location is ignored, so one flag serves every location, whereas Chartboost caches
		/// interstitials per location.
		/// </summary>
		public static bool hasCachedInterstitial(string location) { return _cached; }

		public static void showInterstitial(string location)
		{
			_cached = false;
			Console.WriteLine("[ad] Chartboost interstitial");
		}
	}
}

public class AdMobBanner : MonoBehaviour
{
	[Flags]
	public enum Anchor { Top = 1, Bottom = 2, HCenter = 4 }

	/// <summary>True once an ad was requested.</summary>
	public bool isReady;

	public void Request() { isReady = true; }

	public void SetAnchor(Anchor anchor) { Console.WriteLine("[ad] " + name + " at " + anchor); }

	private void OnEnable()
	{
		Request();
		Console.WriteLine("[ad] " + name + " shown");
	}

	private void OnDisable() { Console.WriteLine("[ad] " + name + " hidden"); }
}

public static class AdMobInterstitial
{
	private static bool _ready;

	public static void Initialize(string adUnitID) { }

	public static void Request() { _ready = true; }

	public static bool IsReady() { return _ready; }

	public static void Show()
	{
		_ready = false;
		Console.WriteLine("[ad] AdMob interstitial");
	}
}

public interface ITapForTap
{
	void ShowInterstitial();
}

public static class TapForTap
{
	public static void initialize(string apiKey) { }
}

public static class TapForTapFactory
{
	private class Interstitial : ITapForTap
	{
		public void ShowInterstitial() { Console.WriteLine("[ad] Tap for Tap interstitial"); }
	}

	public static ITapForTap createTapForTap() { return new Interstitial(); }
}

public static class TapjoyPlugin
{
	public static void RequestTapjoyConnect(string appID, string secretKey) { }
}
