using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdverManager : MonoBehaviour
{
    public static AdverManager Instance;
    public AdType TypeOfAd;

    public int Coinperad;
    public int SPECperad;

    public int DoubleAmount;
    public Text OriginCoinText;

    public GameObject NoAdsAvailableBoard;


    public MainMenu_Manager mainmanumanager;
    public GamePlay_Manager gpmanager;

    /// <summary>
    /// The most recently woken instance becomes the shared Instance.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    public void Start()
    {
        // The manager is kept across scene loads so a result callback can still reach it after a
        // scene change.
        DontDestroyOnLoad(this.gameObject);
        SetUpForUnityAds();
        SetUpForGoogleAdmob();
    }

    private void SetUpForGoogleAdmob()
    {
        string appId = "ADMOB_APP_ID_PLACEHOLDER";
        MobileAds.Initialize(appId);
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        
        RequestRewardBasedVideo();
    }

    private void SetUpForUnityAds()
    {

    }

    private void SetUpForAdcolony()
    {
        
    }

    private void SetUpForVungle()
    {
        
    }



    private void ShowAdcolony()
    {



    }

    #region GoogleAds

    [Header("Google Admob: ")]
    private RewardBasedVideoAd rewardBasedVideo;

    private string appVersion;
    private string androidid = "ANDROID_ID_PLACEHOLDER";
    private string appId = "APP_ID_PLACEHOLDER";
    private string zoneId = "ZONE_ID_PLACEHOLDER";

    private string appID = "APP_ID_PLACEHOLDER";

    private void RequestRewardBasedVideo()
    {
        string reward = "ADMOB_REWARDED_AD_UNIT_ID_PLACEHOLDER";
        AdRequest reqs = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(reqs, reward);
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    /// <summary>
    /// A failed load still grants the respawn, so a respawn request does not wait on an ad that
    /// never arrives. Coin and special currency requests get nothing.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if(TypeOfAd == AdType.RespawnAds)
        {
            RespawnAdsResult();
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
    }

    /// <summary>
    /// Uses the same ad type dispatch as the Unity Ads result, so both networks grant the same
    /// rewards.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if(TypeOfAd == AdType.CoinAd) { CoinAddResult(); }
        else if(TypeOfAd == AdType.SPECAd) { SPECAddResult(); }
        else if (TypeOfAd == AdType.RespawnAds) { RespawnAdsResult(); }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion

    #region Unity_Ads
    /// <summary>
    /// TypeID maps 0 to coins, 1 to special currency and 2 to respawn; any other value sets None,
    /// so a finished ad grants nothing. The type is stored before the show so the result callback
    /// knows what to grant.
    /// </summary>
    public void ShowRewardedVideo(int TypeID)
    {
        if(TypeID == 0) { TypeOfAd = AdType.CoinAd; }
        else if(TypeID == 1) { TypeOfAd = AdType.SPECAd; }
        else if (TypeID == 2) { TypeOfAd = AdType.RespawnAds; }
        else { TypeOfAd = AdType.None; }


        // When no ad is ready, only the notice board opens and the stored ad type stays set until
        // the next call.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            NoAdsAvailableBoard.SetActive(true);
        }
    }

    /// <summary>
    /// Runs once Unity Ads finishes showing. Only a Finished result grants anything; a skipped or
    /// failed ad leaves balances and the respawn untouched.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (TypeOfAd == AdType.CoinAd) { CoinAddResult(); }
                else if (TypeOfAd == AdType.SPECAd) { SPECAddResult(); }
                else if (TypeOfAd == AdType.RespawnAds) { RespawnAdsResult(); }

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    #endregion


    /// <summary>
    /// The balance is read from storage rather than from the on-screen text, so a counter that is
    /// out of date cannot lower the saved total. For example, a stored 40 with SPECperad 5 shows
    /// and saves 45. A menu that has gone since the ad began (its scene unloaded or reloaded) has
    /// no labels left to update, and only the save is made.
    /// </summary>
    private void SPECAddResult()
    {
        int SPEC = SaveLoadSystem.LoadSPEC();
        SPEC += SPECperad;

        if (mainmanumanager)
            foreach (Text spec in mainmanumanager.SPEC)
            {
                spec.text = SPEC.ToString();
            }
        SaveLoadSystem.SaveSPEC(SPEC);
    }

    /// <summary>
    /// Every coin label in the main menu is updated before the save, so all screens show the new
    /// total. For example, a stored 100 with Coinperad 25 becomes 125. A menu that has gone since
    /// the ad began has no labels left to update, and only the save is made.
    /// </summary>
    private void CoinAddResult()
    {
        int Coin = SaveLoadSystem.LoadCoinCollected();
        Coin += Coinperad;

        if (mainmanumanager)
            foreach(Text coin in mainmanumanager.Coin)
            {
                coin.text = Coin.ToString();
            }

        SaveLoadSystem.SaveCoinCollected(Coin);
    }

    private void RespawnAdsResult()
    {
        gpmanager.RespawnAcceptedByAds();
    }

}
