/*
 * Drives a Google Mobile Ads banner and interstitial. SetUpAd copies the Android unit ids from the
 * static fields once. ShowBanner creates the banner lazily through CreateBanner and shows it.
 * HideBanner hides the banner, and RefreshBanner destroys it so the next ShowBanner builds a new
 * one. ShowFullAd replaces any previous interstitial with a new one, wires its event handlers and
 * starts loading it. The static ids must be assigned before the first SetUpAd call, because they
 * are captured only once.
 */
#region Included Namespaces

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using NativeExtensions.Core;
using UnityEngine;
#endregion Included Namespaces

namespace EnemyBehaviors
{
    internal partial class AdManager : Singleton<AdManager>
    {
        #region Ads Ids

        /// <summary>
        /// SetUpAd reads only the Android pair of these ids.
        /// </summary>
        public static string WP8_BannersUnitId = string.Empty;
        public static string WP8_InterstitialsUnitId = string.Empty;
        public static string Android_BannersUnitId = string.Empty;
        public static string Android_InterstisialsUnitId = string.Empty;
        public static string IOS_BannersUnitId = string.Empty;
        public static string IOS_InterstitialsUnitId = string.Empty;

        #endregion Ads Ids

        #region Public Properties

        public bool IsInited
        {
            get { return mIsInited; }
        }

        #endregion Public Properties

        #region Private Properties

        private BannerView mBanner = null;
        private string mBannerId;
        private string mInterstitialId;
        private InterstitialAd mInterstitial;

        /// <summary>
        /// Is Mobile Ads Processor inited
        /// </summary>
        private bool mIsInited;

        private bool mBannerIsShowed;
        private AdPosition mBannerAdPosition;
        private int mBannerWidthPx = 0;

        #endregion Private Properties

        #region Defaults

        /// <summary>
        /// Awake clears the init flag, so the first SetUpAd call copies the ids.
        /// </summary>
        private void Awake()
        {
            mIsInited = false;
        }

        #endregion Defaults

        #region Public Methods
        /// <summary>
        /// Set up ads ids.
        /// </summary>
        /// <param name="forceRefesh">
        /// Setup Ad Ids  again.
        /// </param>
        public void SetUpAd(bool forceRefesh = false)
        {
            // Runs once. After this, later changes to the static ids do not reach mBannerId or
            // mInterstitialId, whatever forceRefesh is.
            if (mIsInited == false)
            {
                mBannerId = Android_BannersUnitId;
                mInterstitialId = Android_InterstisialsUnitId;
                mIsInited = true;
                mBannerIsShowed = false;
            }
        }

        public void ShowBanner(AdPosition adPos)
        {
            mBannerAdPosition = adPos;
            SetUpAd();

            // mBanner is null before first use and after RefreshBanner. In both cases CreateBanner
            // builds one at the newly stored mBannerAdPosition.
            if (mBanner == null)
            {
                CreateBanner();
            }

            // If CreateBanner leaves mBanner null, nothing is shown and mBannerIsShowed is left
            // unchanged.
            if (mBanner != null)
            {
                mBannerIsShowed = true;
                mBanner.Show();
            }
        }

        public void HideBanner()
        {
            if (mBanner != null)
            {
                mBannerIsShowed = false;
                mBanner.Hide();
            }
        }

        public void RefreshBanner()
        {
            // Destroys the banner and drops the reference but leaves mBannerIsShowed as it was. A
            // new banner appears only on the next ShowBanner.
            if (mBanner != null)
            {
                mBanner.Hide();
                mBanner.Destroy();
                mBanner = null;
            }
        }
        /// <summary>
        /// Show full screen ad
        /// </summary>
        public void ShowFullAd()
        {
            SetUpAd();
            // Each call discards the previous interstitial, whether or not it was shown, before
            // building a new one.
            if (mInterstitial != null)
            {
                mInterstitial.Destroy();
            }

            mInterstitial = new InterstitialAd(mInterstitialId);
            mInterstitial.OnAdLoaded += HandleInterstitialLoaded;
            mInterstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
           
            mInterstitial.OnAdOpening += HandleInterstitialOpened;
            mInterstitial.OnAdClosed += HandleInterstitialClosed;
            mInterstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

            // Loading is asynchronous. The result arrives through HandleInterstitialLoaded or
            // HandleInterstitialFailedToLoad.
            this.mInterstitial.LoadAd(CreateAdRequest());
        }

        #endregion Public Methods
    }
}
