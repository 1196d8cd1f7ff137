using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour {
	private InterstitialAd interstitial;
	public void RequestInterstitial()
	{
		#if UNITY_EDITOR
		string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_AD_UNIT_ID_1";
		adUnitId ="YOUR_ANDROID_AD_UNIT_ID_2";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		// Create an interstitial.
		this.interstitial = new InterstitialAd(adUnitId);

		// Create an ad request with test devices.
		AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();

		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
		Debug.Log(this.interstitial);
	}
	public void ShowAd()
	{
		if (interstitial.IsLoaded()) {
			Debug.Log("interstitial.IsLoaded");
			interstitial.Show();
		}
		else{
			Debug.Log("interstitial.IsLoaded false");
		}
	}
}
