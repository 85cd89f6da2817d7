// Stand-in of the Airpush ad service's AirScript (an outside service, not rebuilt): it logs what it
// is asked, shows no ad, and answers through the callback messages of the object named CallAirpush
// that no ad is available.
using UnityEngine;

public static class AirScript
{
	public static void setConfig(string appId, string apiKey, string testMode, string sdk, string cache) { Debug.Log("AirScript setConfig " + appId); }
	public static void startAirSmartWallAd() { Answer("startAirSmartWallAd", "noAdAvailableListener"); }
	public static void showCachedAirSmartWallAd() { Answer("showCachedAirSmartWallAd", "noAdAvailableListener"); }
	public static void startAirBannerAdTop() { Answer("startAirBannerAdTop", "onErrorListener"); }
	public static void startAirBanner360Ad() { Answer("startAirBanner360Ad", "onErrorListener"); }

	static void Answer(string request, string callback)
	{
		Debug.Log("AirScript " + request + ": no ad shown");
		GameObject listener = GameObject.Find("CallAirpush");
		if (listener) listener.SendMessage(callback, request + ": no ad available", SendMessageOptions.DontRequireReceiver);
	}
}
