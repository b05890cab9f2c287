// Stand-ins for the ad and analytics services: nothing is shown or sent, the calls are counted and
// logged.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public static AdsManager Instance;
	public int interstitialsShown;

	void Awake()
	{
		Instance = this;
	}

	public void ShowInterstitial()
	{
		interstitialsShown++;
		Debug.Log("interstitial " + interstitialsShown);
	}
}

public static class MediatorUnityAnalytics
{
	public static void ClickButton(string button)
	{
		Debug.Log("analytics click " + button);
	}

	public static void OpenGunshop(int level, int gold)
	{
		Debug.Log("analytics gunshop " + level + " " + gold);
	}
}
