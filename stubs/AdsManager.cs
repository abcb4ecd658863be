// Stand-in for the ad service (it can't be had here): logs what it is asked. Ads are removed only by
// a purchase, and the billing stand-in refuses every purchase, so AreAdsRemoved answers false unless
// a test's own call sets it.
using UnityEngine;

public class AdsManager
{
	public static AdsManager instance = new AdsManager();
	bool _adsRemoved;

	public void LoadAd() { Debug.Log("[ads] load ad"); }
	public void EndOfGame() { Debug.Log("[ads] end of game"); }
	public bool AreAdsRemoved() { return _adsRemoved; }
	public void setAdsRemovedForTest(bool removed) { _adsRemoved = removed; }
}
