// Stand-in for Google Mobile Ads' InterstitialAd (GoogleMobileAds.Api): loads at once, and Show opens and closes the ad.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd : LoadedAd
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Show()
        {
            if (Open()) Close();
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
