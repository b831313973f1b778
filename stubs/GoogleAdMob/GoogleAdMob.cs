// Stand-in for the GoogleAdMob component that loads and shows interstitial ads; the ad service
// can't be had here. A plain replacement: it has one interstitial loaded once it starts, and
// showing it prints one line.
using UnityEngine;

public class GoogleAdMob : MonoBehaviour
{
	bool isLoaded;

	void Start(){
		RequestInterstitial();
	}

	public void RequestInterstitial(){
		isLoaded = true;
	}

	public void ShowInterstitial(){
		if(isLoaded){
			Debug.Log("interstitial shown");
			isLoaded = false;
		}
	}
}
