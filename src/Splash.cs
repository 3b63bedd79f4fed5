/*
 * Logs the splash screen to analytics if that instance exists, shows the ad splash, starts push
 * notifications and stores three links in PlayerPrefs. Half a second later it loads the "game"
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;
using StartApp;

public class Splash : MonoBehaviour {

	private float countTimeToStart;

	// Use this for initialization
	void Start () {
		if (GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("Splash Screen");
		}

		StartApp.StartAppWrapper.showSplash();
		OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);

		PlayerPrefs.SetString ("URL_GAME", "market://details?id=com.dorvevio.dragonxadventure");
		PlayerPrefs.SetString ("URL_FACEBOOK", "https://www.facebook.com/dorvevio");
		PlayerPrefs.SetString ("URL_MYADS", "market://details?id=com.dorvevio.dkxx");

	}

	/// <summary>
	/// Incoming notifications are ignored, since the handler body is empty.
	/// </summary>
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }
    // Update is called once per frame
	void Update () {
		countTimeToStart += Time.deltaTime;
		if (countTimeToStart > 0.5f){
			// Called on every frame once the time passes 0.5 s.
			Application.LoadLevel("game");
		}
	}
}
