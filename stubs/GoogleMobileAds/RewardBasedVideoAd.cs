// Stand-in for Google Mobile Ads' RewardBasedVideoAd (GoogleMobileAds.Api): loads at once, and Show plays the video to the end (opening, started, rewarded, closed).
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd : LoadedAd
    {
        private static RewardBasedVideoAd instance;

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

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private RewardBasedVideoAd()
        {
        }

        /// <summary>A new run of the player (Engine.Reset) starts with a new video object, with no handlers of the last run.</summary>
        internal static void Reset()
        {
            instance = null;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        /// <summary>Plays a loaded video to the end; the video is used up, so another LoadAd is needed before the next Show.</summary>
        public void Show()
        {
            if (!Open())
            {
                return;
            }
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            Close();
        }
    }
}
