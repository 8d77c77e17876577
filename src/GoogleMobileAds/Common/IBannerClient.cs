/*
 * An internal banner ad contract: create a view for an ad unit, size and position, then load
 * requests and show, hide or destroy the view, while events report its lifecycle.
 */
#region
using System;

#endregion

namespace GoogleMobileAds.Common
{
    internal interface IBannerClient
    {

        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Unlike the other events, this one carries failure details in AdFailedToLoadEventArgs.
        /// </summary>
        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateBannerView(string adUnitId, Api.AdSize adSize, Api.AdPosition position);

        void LoadAd(Api.AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
