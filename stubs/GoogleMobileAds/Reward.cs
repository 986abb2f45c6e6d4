// Stand-in for Google Mobile Ads' Reward (GoogleMobileAds.Api): the reward granted when a rewarded video is watched to the end.
namespace GoogleMobileAds.Api
{
    public class Reward : System.EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
