// Stands in for the Google Mobile Ads runtime: a banner ad; loads succeed at once.
using System;
using UnityEngine;

// The events other than OnAdLoaded are raised only by a real ad service.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        readonly AdPosition position;
        internal bool showing;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request)
        {
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            showing = true;
            Debug.Log("Ad banner shown (" + position + ")");
        }

        public void Hide()
        {
            showing = false;
            Debug.Log("Ad banner hidden");
        }

        public void Destroy()
        {
            showing = false;
            Debug.Log("Ad banner destroyed");
        }
    }
}
