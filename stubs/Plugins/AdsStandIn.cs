// Stand-in for the ad service: no ads here; on the GameLogic object it prints each ad it is asked for.
using UnityEngine;

public class AdsStandIn : MonoBehaviour {
	void ShowInterstitialAd(float playedTime) {
		Debug.Log("Ad: ShowInterstitialAd after " + playedTime.ToString("0.0") + " s played");
	}

	void ShowBannerAd() {
		Debug.Log("Ad: ShowBannerAd");
	}
}
