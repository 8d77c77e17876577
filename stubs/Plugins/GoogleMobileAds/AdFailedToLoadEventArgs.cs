// Stands in for the Google Mobile Ads runtime: why an ad failed to load.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }
}
