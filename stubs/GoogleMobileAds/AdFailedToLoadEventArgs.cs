// Stand-in for Google Mobile Ads' AdFailedToLoadEventArgs (GoogleMobileAds.Api): why an ad did not load.
namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : System.EventArgs
    {
        public string Message { get; set; }
    }
}
