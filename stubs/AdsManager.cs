// Stand-in for the ad service: no ads are shown, each call prints what it would do.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager _instance;

    void Awake()
    {
        _instance = this;
    }

    public void Showbanner()
    {
        Debug.Log("Ads: banner shown");
    }

    public void ShowInterstitial()
    {
        Debug.Log("Ads: interstitial shown");
    }

    public void ShowRewardedVideo()
    {
        Debug.Log("Ads: rewarded video plays to its end");
        PlayerPrefs.SetInt("rewardvdo", 1);
    }
}
