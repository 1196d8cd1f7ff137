// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): no ad network is reached. A requested
// interstitial counts as loaded from the next frame on, and showing it only logs.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		string adUnitId;
		int loadedAtFrame = -1;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loadedAtFrame = Host.frameCount + 1; }
		public bool IsLoaded() { return loadedAtFrame >= 0 && Host.frameCount >= loadedAtFrame; }
		public void Show() { Debug.Log("Interstitial ad " + adUnitId + " shown"); }
		public override string ToString() { return "InterstitialAd " + adUnitId; }
	}
}
