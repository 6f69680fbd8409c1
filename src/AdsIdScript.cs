using UnityEngine;

/// <summary>
/// Static ids shared by all scenes; an empty string means no id has been set for that ad type.
/// </summary>
public class AdsIdScript : MonoBehaviour {

	// Add Your Android Admob Ids

	public static string m_androidAdmobBannerId				= "ca-app-pub-0000000000000000/0000000000";
	public static string m_androidAdmobInterstitalId			= "ca-app-pub-0000000000000000/0000000000";
	public static string m_androidAdmobRewardedAdID				= "";

	// Add Your IOS Admob Ids

	public static string m_IOSAdmobBannerId						= "";
	public static string m_IOSAdmobInterstitalId				= "";
	public static string m_IOSAdmobRewardedAdID				    = "";


}
