// Plain stand-ins of the SDKs that the game calls: Chartboost (adverts), GoogleAnalytics, StartApp
// (splash advert) and OneSignal (push). They print what the service would do; no advert, analytics
// or push service is rebuilt.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	// One interstitial is kept once cached; a show uses it up.
	public static class Chartboost
	{
		static bool interstitialCached;

		public static void cacheInterstitial(CBLocation location)
		{
			interstitialCached = true;
			Debug.Log("advert: interstitial cached");
		}

		public static bool hasInterstitial(CBLocation location) { return interstitialCached; }

		public static void showInterstitial(CBLocation location)
		{
			interstitialCached = false;
			Debug.Log("advert: interstitial shown");
		}

		public static void cacheMoreApps(CBLocation location) { Debug.Log("advert: more apps cached"); }
		public static void showMoreApps(CBLocation location) { Debug.Log("advert: more apps shown"); }
	}
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void showSplash() { Debug.Log("advert: splash"); }
	}
}

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake() { instance = this; }

	public void LogScreen(string title) { Debug.Log("analytics screen: " + title); }
}

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static void Init(string appId, string googleProjectNumber, NotificationReceived handler) { Debug.Log("push: init " + appId); }
}
