// Stand-in for Google Mobile Ads' InterstitialAd (GoogleMobileAds.Api): loads at once, and Show opens and closes the ad;
// once destroyed it loads no more, as the SDK's one-time-use interstitial.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd : LoadedAd
    {
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (!destroyed) Load();
        }

        public void Show()
        {
            if (Open()) Close();
        }

        public void Destroy()
        {
            loaded = false;
            destroyed = true;
        }
    }
}
