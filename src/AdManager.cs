using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Script Admob AD ADmanager 
/// </summary>
public class AdManager : MonoBehaviour
{
    public bool testMode;
    public string bannerId1 = "PUT_YOUR_BANNER";
    public string testDeviceId = string.Empty;

    public static AdManager Instance
    {
        get;
        set;
    }
    void Start()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // The banner is requested once at the top of the screen; Instance points at this object,
        // which survives scene loads.
        BannerView bannerView = new BannerView(bannerId1, AdSize.Banner, AdPosition.Top);
        AdRequest request;
        // Test mode adds testDeviceId to the request.
        if (testMode)
            request = new AdRequest.Builder().AddTestDevice(testDeviceId).Build();
        else
            request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

    }
}
