/*
 * Loads and shows Google Mobile Ads banner, interstitial and rewarded video ads through one
 * instance that persists across scenes and is reached through the static Instance property. Start
 * loads all three ad types. The show methods display an ad only when it is loaded and then request
 * a replacement. Every request is built by CreateRequest, so testMode applies to all three.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Script Admob AD ADmanager 
/// </summary>
public class AdManager : MonoBehaviour
{
    public bool testMode;
    public string bannerId1 = "PUT_YOUR_BANNER";
    public string interstitialId1 = "PUT_YOUR_INTERSTITIAL";
    public string rewardedVideoId1 = "PUT_YOUR_REWARDED_VIDEO";
    public string testDeviceId = string.Empty;

    /// <summary>
    /// Assigned in Start, so this is null until this component has started.
    /// </summary>
    public static AdManager Instance
    {
        get;
        set;
    }
    private InterstitialAd interstitial;

    void Start()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        BannerView bannerView = new BannerView(bannerId1, AdSize.Banner, AdPosition.Top);
        bannerView.LoadAd(CreateRequest());
        RequestInterstitial();
        RewardBasedVideoAd.Instance.LoadAd(CreateRequest(), rewardedVideoId1);

    }

    private AdRequest CreateRequest()
    {
        // With testMode on, each request registers testDeviceId as a test device.
        if (testMode)
            return new AdRequest.Builder().AddTestDevice(testDeviceId).Build();
        else
            return new AdRequest.Builder().Build();
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId1);
        interstitial.LoadAd(CreateRequest());
    }

    // An ad is shown once; the next one is loaded as it is shown.
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }

    /// <summary>
    /// If no rewarded ad is loaded, this call does nothing.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
            RewardBasedVideoAd.Instance.LoadAd(CreateRequest(), rewardedVideoId1);
        }
    }
}
