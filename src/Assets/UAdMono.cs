/*
 * Wraps one banner and one interstitial ad from the Google Mobile Ads plugin in a singleton
 * component. SetUpAd must run first: it picks the unit ids, sets the flags and starts loading a
 * banner at the bottom. A show request is kept in IsOpenBanner and the load state in
 * IsBannerLoaded, so a banner asked for before it loads is shown by HandleOnAdLoaded.
 * Interstitials are loaded on demand and shown as soon as they load.
 */
using System;
using UnityEngine;
using Assets.Scripts.Wind.Pattern;
using GoogleMobileAds.Api;

namespace Assets
{
    public class UAdMono : MonoBehaviourSingleton<UAdMono>
    {
        /// <summary>
        /// SetUpAd copies only the Android pair into the instance fields, on every platform.
        /// </summary>
        public static string WP8_BannersUnitId = "/6253334/dfp_example_ad/rectangle/";
        public static string WP8_InterstitialsUnitId = "/6253334/dfp_example_ad/interstitial/video";
        public static string Android_BannersUnitId = "/6253334/dfp_example_ad/rectangle";
        public static string Android_InterstisialsUnitId = "/6253334/dfp_example_ad/interstitial";
        public static string IOS_BannersUnitId = "/6253334/dfp_example_ad/rectangle";
        public static string IOS_InterstitialsUnitId = "/6253334/dfp_example_ad/interstitial";

        private BannerView _bannerView;

        private string BannersUnitId;

        private string InterstisialsUnitId;

        private InterstitialAd _interstitialAd;

        private bool AdInited;

        /// <summary>
        /// Whether the banner is wanted on screen; HandleOnAdLoaded shows it only when this is set.
        /// </summary>
        private bool IsOpenBanner;

        private bool IsBannerLoaded;

        //refresh时不重置位置
        private AdPosition bannerAdPos;
        public bool IsInited { get { return AdInited; } }

        void Awake()
        {
            AdInited = false;
        }

        public void SetUpAd()
        {
            // Repeat calls stop here, so ids, flags and the banner are set up once per instance.
            if (AdInited)
            {
                return;
            }
            BannersUnitId = Android_BannersUnitId;
            InterstisialsUnitId = Android_InterstisialsUnitId;
            AdInited = true;
            IsOpenBanner = false;
            IsBannerLoaded = false;
            bannerAdPos = AdPosition.Bottom;
            LoadBanner();
        }

        private void LoadBanner()
        {
            // The position comes from bannerAdPos when the view is made, so a new position passed
            // to ShowBanner applies only after RefreshBanner has dropped the old view.
            _bannerView = new BannerView(BannersUnitId, AdSize.SmartBanner, bannerAdPos);
            _bannerView.OnAdLoaded += HandleOnAdLoaded;
            _bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            _bannerView.OnAdOpening += HandleOnAdOpened;
            _bannerView.OnAdClosed += HandleOnAdClosed;
            _bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;
            _bannerView.LoadAd(GetAdRequest());
            Debug.Log(BannersUnitId);
        }

        private AdRequest GetAdRequest()
        {
            // Banner and interstitial requests share these fixed targeting values and the one
            // extra.
            AdRequest request = new AdRequest.Builder().SetGender(Gender.Male).SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false).AddExtra("color_bg", "9B30FF").Build();
            return request;
        }

        //Banner Callback
        private void HandleOnAdLeavingApplication(object sender, EventArgs e)
        {
        }

        private void HandleOnAdClosed(object sender, System.EventArgs e)
        {
        }

        private void HandleOnAdOpened(object sender, EventArgs e)
        {
        }

        void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
        }

        void HandleOnAdLoaded(object sender, System.EventArgs e)
        {
            // A banner asked for before loading finished appears here, unless HideBanner has since
            // cleared IsOpenBanner.
            IsBannerLoaded = true;
            if (IsOpenBanner)
            {
                if (_bannerView != null)
                {
                    _bannerView.Show();
                }
            }
        }

        public void ShowBanner(AdPosition adPos)
        {
            // The first call only sets up and starts loading; IsOpenBanner stays false, so a later
            // call is needed to show the banner.
            if (!IsInited)
            {
                SetUpAd();
                return;
            }
            bannerAdPos = adPos;
            if (_bannerView == null)
            {
                LoadBanner();
            }
            if (_bannerView != null)
            {
                IsOpenBanner = true;
                // If the banner is still loading, the request waits in IsOpenBanner for
                // HandleOnAdLoaded.
                if (IsBannerLoaded)
                {
                    _bannerView.Show();
                }
            }
        }

        public void HideBanner()
        {
            if (_bannerView != null)
            {
                IsOpenBanner = false;
                _bannerView.Hide();
            }
        }

        public void RefreshBanner()
        {
            if (_bannerView != null)
            {
                // No new banner is loaded here; the next ShowBanner builds one at the position it
                // passes.
                _bannerView.Destroy();
                _bannerView = null;
            }
        }

        public void ShowFullAd()
        {
            // Each call replaces any earlier interstitial with a fresh load, and relies on SetUpAd
            // having set InterstisialsUnitId.
            if (_interstitialAd != null)
            {
                _interstitialAd.Destroy();
            }

            _interstitialAd = new InterstitialAd(InterstisialsUnitId);
            _interstitialAd.OnAdLoaded += HandleInterstitialLoaded;
            _interstitialAd.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            _interstitialAd.OnAdOpening += HandleInterstitialOpened;
            _interstitialAd.OnAdClosed += HandleInterstitialClosed;
            _interstitialAd.OnAdLeavingApplication += HandleInterstitialLeftApplication;

            _interstitialAd.LoadAd(GetAdRequest());
        }

        void HandleInterstitialLeftApplication(object sender, EventArgs e)
        {
        }

        void HandleInterstitialClosed(object sender, EventArgs e)
        {
        }

        void HandleInterstitialOpened(object sender, EventArgs e)
        {
        }

        void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
        }

        void HandleInterstitialLoaded(object sender, EventArgs e)
        {
            if (_interstitialAd != null)
            {
                // Showing on load means ShowFullAd displays the ad as soon as the request
                // completes.
                if (_interstitialAd.IsLoaded())
                {
                    _interstitialAd.Show();
                }
            }
        }
    }
}
