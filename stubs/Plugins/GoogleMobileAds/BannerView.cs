// Stands in for the Google Mobile Ads runtime: a banner ad.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView : AdView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner (" + position + ")") { }

        public void Hide()
        {
            showing = false;
            Debug.Log("Ad banner hidden");
        }
    }
}
