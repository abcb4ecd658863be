// Stand-in for the game services plug-in (analytics, sharing, achievements, billing and video ads;
// none can be had here): records and logs what it is asked. Billing answers unpaid: a purchase is
// refused and there is nothing to restore. A video ad plays at once and answers as an ad plug-in
// does, by messages to the GameController object.
using System.Collections.Generic;
using UnityEngine;

public static class GameServices
{
	public static List<string> tracked = new List<string>();
	public static bool videoAdAvailable = true;

	public static void TrackScreenView(string screen) { record("screen " + screen); }
	public static void TrackEvent(string category, string action, string label) { record("event " + category + " / " + action + " / " + label); }
	public static void SocialShareWithScreenshot(string network, string text) { record("share " + network + ": " + text); }
	public static void ShowAchievements() { record("show achievements"); }
	public static void RemoveAdsInApp() { record("purchase remove ads: refused, unpaid"); }
	public static void RestoreInApp() { record("restore purchases: nothing to restore"); }
	public static bool IsVideoAdAvailable() { return videoAdAvailable; }

	public static void ShowVideoAd()
	{
		record("video ad shown");
		GameObject gc = GameObject.FindWithTag("GameController");
		gc.SendMessage("muteWhileAdDisplayed");
		gc.SendMessage("unmuteWhileAdDisplayed");
		gc.SendMessage("restoreLives");
	}

	static void record(string what)
	{
		tracked.Add(what);
		Debug.Log("[services] " + what);
	}
}
