// Stand-in for Google Mobile Ads' MobileAds (GoogleMobileAds.Api): initialising does nothing; a static flag lets a test make every ad fail to load.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Whether ads load; a test sets it false so LoadAd reports a failure and IsLoaded stays false.</summary>
        public static bool adsAvailable = true;

        public static void Initialize(string appId)
        {
        }
    }
}
