// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service that is not rebuilt. It reaches no
// network and shows nothing: each ad asked for leaves one line in Engine.Output, so that a run shows what was asked.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner }

    public enum AdPosition { Top }

    public class AdRequest
    {
        List<string> testDevices;

        public override string ToString() => "test devices: [" + string.Join(", ", testDevices) + "]";

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() => new AdRequest { testDevices = testDevices.ToList() };
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize adSize;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => Engine.Output.Add($"ad: banner {adUnitId} {adSize} at {position}, {request}");
    }

    /// <summary>An interstitial or a rewarded video: loaded by a request, then shown once.</summary>
    public abstract class FullScreenAd
    {
        readonly string kind;
        protected string adUnitId;
        bool loaded;

        protected FullScreenAd(string kind) => this.kind = kind;

        protected void Load(AdRequest request)
        {
            loaded = true;
            Engine.Output.Add($"ad: {kind} {adUnitId} loaded, {request}");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
                Engine.Output.Add($"ad: {kind} {adUnitId} shown");
            loaded = false;
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) : base("interstitial") => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => Load(request);
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        RewardBasedVideoAd() : base("rewarded video") { }

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load(request);
        }
    }
}
