// Stands in for the Google Mobile Ads runtime: a full-screen ad; loads succeed at once.
using System;
using UnityEngine;

// The events other than OnAdLoaded are raised only by a real ad service.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        bool loaded;
        internal bool showing;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            showing = true;
            Debug.Log("Ad interstitial shown");
        }

        public void Destroy()
        {
            showing = false;
            Debug.Log("Ad interstitial destroyed");
        }
    }
}
