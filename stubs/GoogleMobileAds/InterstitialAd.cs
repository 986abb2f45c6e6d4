// Stand-in for Google Mobile Ads' InterstitialAd (GoogleMobileAds.Api): loads at once, and Show opens and closes the ad.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd : LoadedAd
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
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
