// The part that the stand-ins of Google Mobile Ads' InterstitialAd and RewardBasedVideoAd share (no such class in the
// package): an ad that loads at once, or fails to when MobileAds.adsAvailable is false, and is used up when shown.
using System;

namespace GoogleMobileAds.Api
{
    public abstract class LoadedAd
    {
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>Loads at once and raises OnAdLoaded, or OnAdFailedToLoad when MobileAds.adsAvailable is false.</summary>
        protected void Load()
        {
            loaded = MobileAds.adsAvailable;
            if (loaded)
            {
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            }
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded()
        {
            return loaded && MobileAds.adsAvailable;
        }

        /// <summary>Opens a loaded ad, which is used up from then on, so a handler may load the next one; false when none is loaded.</summary>
        protected bool Open()
        {
            if (!IsLoaded()) return false;
            loaded = false;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            return true;
        }

        protected void Close()
        {
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
