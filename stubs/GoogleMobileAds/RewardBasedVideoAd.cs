// Stand-in for Google Mobile Ads' RewardBasedVideoAd (GoogleMobileAds.Api): loads at once, and Show plays the video to the end (opening, started, rewarded, closed).
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private bool loaded;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private RewardBasedVideoAd()
        {
        }

        /// <summary>A new run of the player (Engine.Reset) starts with a new video object, with no handlers of the last run.</summary>
        internal static void Reset()
        {
            instance = null;
        }

        /// <summary>Loads at once and raises OnAdLoaded, or OnAdFailedToLoad when MobileAds.adsAvailable is false.</summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (MobileAds.adsAvailable)
            {
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            }
            else
            {
                loaded = false;
                if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public bool IsLoaded()
        {
            return loaded && MobileAds.adsAvailable;
        }

        /// <summary>Plays a loaded video to the end; the video is used up, so another LoadAd is needed before the next Show.</summary>
        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
