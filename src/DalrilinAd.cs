/*
 * Runs a single ad manager that starts the Chartboost, TapForTap, AdMob and Tapjoy plugins in
 * Awake and preloads interstitials. Awake also finds three AdMobBanner objects in the scene and
 * keeps them across scene loads. The static methods then use that shared state to show
 * interstitials under a cooldown stored in DalrilinPrefs, and to show or hide the banners. Awake
 * must have run before any static call, because those calls read instance and the static banner
 * fields.
 */
using UnityEngine;
using Chartboost;

public class DalrilinAd : MonoBehaviour
{
	public enum Anchor
	{
		Top,
		Bottom,
	}

	/// <summary>
	/// Set by the first Awake that runs; the static methods read their settings through it.
	/// </summary>
	public static 			DalrilinAd	instance;

	public float			ChartboostChance				= 100;
	public string			ChartboostIOSAppID				= string.Empty;
	public string			ChartboostIOSAppSignature		= string.Empty;
	public string			ChartboostAndroidAppID			= string.Empty;
	public string			ChartboostAndroidAppSignature	= string.Empty;
	public float			AdMobChance						= 80;
	public string			AdMobBannerAdUnitID				= string.Empty;
	public string			AdMobInterstitialAdUnitID		= string.Empty;
	public float			TapForTapChance					= 0;
	public string			TapForTapAPIKey					= string.Empty;
	public bool				TestMode						= true;
	public float			InterstitialTimeLimit			= 120;
	public string			TapJoyAndroidAppID				= string.Empty;
	public string			TapJoyAndroidSecretKey			= string.Empty;
	public string			TapJoyIOSAppID					= string.Empty;
	public string			TapJoyIOSSecretKey				= string.Empty;

	/// <summary>
	/// Created in Awake and used only as the last fallback in ShowInterstitial.
	/// </summary>
	private static ITapForTap		_tft				= null;
	private static AdMobBanner		_banner				= null;
	private static AdMobBanner		_iabmrect			= null;
	private static AdMobBanner		_naglosity			= null;

	private void				Awake()
	{
		// A second copy removes only this component, not its GameObject, and skips all SDK setup.
		if (instance != null)
		{
			Debug.LogError("More than one DalrilinAd instances are not allowed.");

			Destroy(this);

			return;
		}

		instance = this;

		//
		// Chartboost.
		//

		CBBinding.init();

		//
		// TapForTap.
		//

		TapForTap.initialize(TapForTapAPIKey);

		_tft = TapForTapFactory.createTapForTap();

		//
		// Cache interstitials.
		//

		CBBinding.cacheInterstitial(null);

		AdMobInterstitial.Initialize(AdMobInterstitialAdUnitID);
		AdMobInterstitial.Request();

		//
		// AdMob banner.
		//

		_banner = GameObject.Find("AdMobBanner").GetComponent<AdMobBanner>();

		// Each banner object must already exist in the scene under the name passed to Find;
		// DontDestroyOnLoad keeps it alive for the static reference after scene changes.
		DontDestroyOnLoad(_banner.gameObject);

		//
		// AdMob IABM 300x250 rect.
		//

		_iabmrect = GameObject.Find("AdMobIABMRect").GetComponent<AdMobBanner>();

		DontDestroyOnLoad(_iabmrect.gameObject);

		//
		// AdMob naglosity banner.
		//

		_naglosity = GameObject.Find("AdMobNaglosity").GetComponent<AdMobBanner>();

		DontDestroyOnLoad(_naglosity.gameObject);

		//
		// Tapjoy.
		//

		Debug.LogError("TapJoy: " + TapJoyAndroidAppID);

		TapjoyPlugin.RequestTapjoyConnect(TapJoyAndroidAppID, TapJoyAndroidSecretKey);
 
		Debug.LogError("Tapjoy is very done.");
	}

	public static void			ShowInterstitial()
	{
		int	now = DateTimeExt.ToUnixTime(System.DateTime.Now);

		// Cooldown in whole seconds: with a limit of 120 and a stored time of 1000, a call at 1100
		// returns because 1120 > 1100, and a call at 1120 goes on.
		if (DalrilinPrefs.I["DalrilinAd:LastTime", 0] + (int)instance.InterstitialTimeLimit > now)
			return;

		// Providers are tried in a fixed order; each is picked only if it is ready and a roll from
		// 0 to 100 is at or below its chance, so a chance of 100 always passes the roll.
		if (CBBinding.hasCachedInterstitial(null) && Random.Range(0.0f, 100.0f) <= instance.ChartboostChance)
		{
			CBBinding.showInterstitial(null);

			// A new interstitial is cached right after showing one, so a later call can find it
			// ready.
			CBBinding.cacheInterstitial(null);
		}
		else if (AdMobInterstitial.IsReady() && Random.Range(0.0f, 100.0f) <= instance.AdMobChance)
		{
			AdMobInterstitial.Show();

			AdMobInterstitial.Request();
		}
		else if (Random.Range(0.0f, 100.0f) <= instance.TapForTapChance)
		{
			_tft.ShowInterstitial();
		}

		// The stamp is written even when no branch showed an ad, so every call that passes the
		// check restarts the cooldown.
		DalrilinPrefs.I["DalrilinAd:LastTime", 0] = now;
	}

	public static void			ShowBanner(Anchor anchor)
	{
		_banner.enabled = true;

		if (anchor == Anchor.Top)
		{
			_banner.SetAnchor(AdMobBanner.Anchor.Top | AdMobBanner.Anchor.HCenter);
		}
		else if (anchor == Anchor.Bottom)
		{
			_banner.SetAnchor(AdMobBanner.Anchor.Bottom | AdMobBanner.Anchor.HCenter);
		}
	}

	public static void			HideBanner()
	{
		_banner.enabled = false;
		// Hiding also requests a fresh ad for the disabled banner.
		_banner.Request();
	}

	public static void			ShowIABMRect()
	{
		_iabmrect.enabled = true;
	}

	public static void			HideIABMRect()
	{
		_iabmrect.enabled = false;
		_iabmrect.Request();
	}

	public static void			SetIABMRectPosition(Vector3 pos)
	{
		_iabmrect.transform.position = pos;
	}

	public static bool			ShowNaglosity()
	{
		// Returns false and changes nothing when no ad is loaded yet.
		if (!_naglosity.isReady)
			return false;

		_naglosity.enabled	= true;

		// Starts the banner at y = 10 and attaches a move down to y = 0, keeping z at -8.
		_naglosity.transform.position = new Vector3(0, 10, -8);
		MoveToBehaviour.Attach(_naglosity.gameObject, new Vector3(0, 0, -8), 0.1f);

		return true;
	}
}
