// Stand-in for Google Mobile Ads' AdRequest (GoogleMobileAds.Api): an empty request made through its Builder.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
