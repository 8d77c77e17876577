// Stands in for the Google Mobile Ads runtime: ad sizes.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }
}
