// Stands in for the Google Mobile Ads runtime: a full-screen ad.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd : AdView
    {
        public InterstitialAd(string adUnitId) : base("interstitial") { }

        public bool IsLoaded() { return loaded; }
    }
}
