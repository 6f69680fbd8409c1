// Ad stand-in: the ad service can't be had here. It shows no banner and prints one line a request,
// naming the banner id that it takes from AdsIdScript; an empty id shows nothing.
using UnityEngine;

public class AdsController
{
	public static AdsController instance = new AdsController ();

	public void ShowBannerBC ()
	{
		if (AdsIdScript.m_androidAdmobBannerId != "") {
			Debug.Log ("Ads stand-in: show banner " + AdsIdScript.m_androidAdmobBannerId);
		}
	}
}
