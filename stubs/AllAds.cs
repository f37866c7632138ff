// Stand-in for the ad service (AllAds): it shows no ad and prints what it is asked for. No ad can be
// watched here, so the rewarded video always answers the results screen with "failed".
using UnityEngine;

public class AllAds
{
    public static readonly AllAds Instance = new AllAds();

    public void RandomAdsShow() => Debug.Log("Ads: RandomAdsShow");
    public void ShowUnityAds() => Debug.Log("Ads: ShowUnityAds");
    public void ShowInterstitialAd() => Debug.Log("Ads: ShowInterstitialAd");

    public void doubleYourRewardZenleVo()
    {
        Debug.Log("Ads: doubleYourRewardZenleVo");
        Object.FindObjectOfType<GameUp>()?.doubleReward("failed");
    }
}
