// AdMob stand-in: the ad service can't be had here. It shows no ad and prints one line a request,
// naming the id that it takes from AdsIdScript; an empty id shows nothing.
using UnityEngine;

public class AdmobScript
{
	public static AdmobScript instance = new AdmobScript ();

	public void ShowInterstital ()
	{
		Request ("interstitial", AdsIdScript.m_androidAdmobInterstitalId);
	}

	public void HideBannerView ()
	{
		Request ("hide banner", AdsIdScript.m_androidAdmobBannerId);
	}

	static void Request (string what, string id)
	{
		if (id != "") {
			Debug.Log ("AdMob stand-in: " + what + " " + id);
		}
	}
}
