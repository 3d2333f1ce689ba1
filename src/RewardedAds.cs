/*
 * Loads a rewarded video ad when the scene starts and shows it on request. The player is rewarded
 * through ControlObject on the same GameObject.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class RewardedAds : MonoBehaviour
{
    /// <summary>
    /// Holds the shared ad instance stored by the last load request. showAdd reads it, so a load
    /// must run before ShowAd is called.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideom;
    public bool Requesting, Loading, Loaded;
    public GameObject MultipleButton;
    // Use this for initialization
    void Start()
    {
        RequestRewardBasedVideo();

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowAd()
    {
        // The button is hidden even when no ad is loaded yet and nothing is shown.
        MultipleButton.SetActive(false);
        showAdd();
    }
    public void reqeuestTe()
    {
        RequestRewardBasedVideo();
    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "REWARDED_AD_UNIT_ID";

        // Get singleton reward based video ad reference.
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitId);

        this.rewardBasedVideom = rewardBasedVideo;
        // Marks that a load was started. The shown code never clears this flag.
        Requesting = true;

    }
    private void showAdd()
    {
        if (rewardBasedVideom.IsLoaded())
        {
            // Removing the handlers before adding them again keeps each handler attached once,
            // even when the ad is shown several times.
            rewardBasedVideom.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideom.OnAdClosed -= HandleRewardBasedVideoClosed;
            rewardBasedVideom.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideom.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideom.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideom.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideom.Show();
        }
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        
         // Rewards come from ControlObject on this same GameObject, so both components must sit
         // together.
         this.GetComponent<ControlObject>().RewardedPoint();
    }
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
       
    }
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        
    }
}
