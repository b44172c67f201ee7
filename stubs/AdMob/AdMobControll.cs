// Stand-in for the AdMob interstitial ad service: it shows no ad, it says that one was shown.
using UnityEngine;

[System.Serializable]
public class AdMobControll : MonoBehaviour
{
	public void ShowInterstitial()
	{
		Debug.Log("AdMob: interstitial ad shown");
	}
}
