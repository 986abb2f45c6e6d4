// Stand-in for Google Mobile Ads' InterstitialAd (GoogleMobileAds.Api): loads at once, and Show opens and closes the ad.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>Loads at once and raises OnAdLoaded, or OnAdFailedToLoad when MobileAds.adsAvailable is false.</summary>
        public void LoadAd(AdRequest request)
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

        /// <summary>Opens and closes a loaded ad; the ad is used up before OnAdClosed, so a handler may load the next one.</summary>
        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
