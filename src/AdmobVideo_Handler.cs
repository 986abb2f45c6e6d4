using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Loads one interstitial and one reward video on start. Pause and GameOver show whichever is
/// loaded and do nothing otherwise.
/// </summary>
public class AdmobVideo_Handler : MonoBehaviour
{
    private static AdmobVideo_Handler instance;

    // Use this for initialization
    void Awake()
    {
        // A later copy destroys its own object. The kept instance is assigned in Start.
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
    }



    void Start()
    {
        // A later copy still runs Start before its object goes; it keeps the instance as it is.
        if (instance != null)
            return;
        // Keeps the handler and its loaded ads alive across scene loads.
        DontDestroyOnLoad(gameObject);
        instance = this;

        RequestInterstitial();
        RequestRewardBasedVideo();
        rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
    }



    #region INTERSTITIAL ADS
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    private AdRequest request;

    public string AndroidInterstitialID = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";
    public string IOSInterstitialID = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";


    private void RequestInterstitial()
    {
        string adUnitId = AndroidInterstitialID;

        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);
        // Register for ad events.
        this.interstitial.OnAdClosed += HandleInterstitialClosed;

        // Request an interstitial ad.
        request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);
    }

    #endregion


    #region REWARD VIDEO ADS

    /// <summary>
    /// The first OnEnable comes before Start assigns the reward video, so Start subscribes first;
    /// after that this subscribes and OnDisable unsubscribes as a pair, so the reward handler is
    /// not attached twice.
    /// </summary>
    private void OnEnable()
    {
        if (rewardBasedVideo != null)
            rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
    }


    private void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
    }

    private void OnDisable()
    {
        if (rewardBasedVideo != null)
            rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
    }

    #endregion

    /// <summary>
    /// Runs when the interstitial closes. A destroyed interstitial cannot load again, so a new
    /// one is requested.
    /// </summary>
    private void HandleInterstitialClosed(object sender, EventArgs e)
    {
        interstitial.Destroy();
        RequestInterstitial();
    }



    public void Pause()
    {
        // Show the ad.
        if (this.interstitial.IsLoaded())
        {

            this.interstitial.Show();
        }


    }



    private void RequestRewardBasedVideo()
    {
        string adUnitId = "INSERT_AD_UNIT_HERE";

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // The reward video uses its own request, separate from the stored interstitial one.
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }



    public void HandleRewardedSuccessful()
    {

    }


    public void GameOver()
    {

        if (rewardBasedVideo.IsLoaded())
        {

            rewardBasedVideo.Show();
        }
    }




}
