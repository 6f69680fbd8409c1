// Unity Ads stand-in: the ad service can't be had here. It shows no ad and prints one line a request.
using UnityEngine;

public static class UnityAdsHelper
{
	public static void ShowAd ()
	{
		Debug.Log ("Unity Ads stand-in: video ad");
	}
}
