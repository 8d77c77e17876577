/*
 * Covers the ad side of AdManager. It builds and loads the banner with a shared request and
 * handles the interstitial's events: a loaded interstitial is shown at once, and the other events
 * do nothing.
 */
#region Included Namespaces

using System;
using GoogleMobileAds.Api;
#endregion Included Namespaces

namespace EnemyBehaviors
{
    internal partial class AdManager
    {
        #region Private Methods

        /// <summary>
        /// Builds the banner at the recorded position and starts loading it.
        /// </summary>
        private void CreateBanner()
        {
            // Takes mBannerId and mBannerAdPosition as they are at the time of the call, and a
            // smart banner spans the screen's width.
            mBanner = new BannerView(mBannerId, AdSize.SmartBanner, mBannerAdPosition);
            mBanner.LoadAd(CreateAdRequest());
        }

        private AdRequest CreateAdRequest()
        {
            // Every request carries the same fixed targeting values and an extra colour setting,
            // and is not tagged as child-directed.
            return new AdRequest.Builder().SetGender(Gender.Male).SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false).AddExtra("color_bg", "9B30FF").Build();
        }

        private void HandleInterstitialLoaded(object sender, EventArgs e)
        {
            // Shown as soon as it has loaded.
            if (mInterstitial != null && mInterstitial.IsLoaded())
            {
                mInterstitial.Show();
            }
        }

        private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
        }

        private void HandleInterstitialOpened(object sender, EventArgs e)
        {
        }

        private void HandleInterstitialClosed(object sender, EventArgs e)
        {
        }

        private void HandleInterstitialLeftApplication(object sender, EventArgs e)
        {
        }

        #endregion Private Methods
    }
}
