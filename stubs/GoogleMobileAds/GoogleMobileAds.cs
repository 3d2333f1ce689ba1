// Stand-in for the Google Mobile Ads plug-in. The ad service is not rebuilt: an ad loads when asked,
// and Show prints that an ad was shown, then raises what a watched ad raises.
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}

namespace GoogleMobileAds
{
    public class GoogleMobileAdsClientFactory
    {
        public static GoogleMobileAds.Common.IMobileAdsClient MobileAdsInstance()
        {
            return new MobileAdsClient();
        }

        class MobileAdsClient : GoogleMobileAds.Common.IMobileAdsClient
        {
            public void Initialize(string appId) { Debug.Log("Mobile ads initialized: " + appId); }
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs { }

    public class CustomNativeTemplateAd { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // Here the load succeeds at once and raises OnAdLoaded inside the call. The real
            // plug-in loads over the network, raises the event later, and can fail.
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>Releases the ad: it shows no more and raises nothing.</summary>
        public void Destroy()
        {
            loaded = false;
            OnAdLoaded = null;
            OnAdClosed = null;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Interstitial ad shown: " + adUnitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        string adUnitId;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            // Raises no load or failure event, unlike the real plug-in, which reports
            // OnAdFailedToLoad when no ad is served.
            loaded = true;
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Rewarded video ad shown: " + adUnitId);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
