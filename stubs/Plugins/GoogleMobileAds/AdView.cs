// Stands in for the Google Mobile Ads runtime: what its banner and full-screen ads share; a load succeeds at once.
using System;
using UnityEngine;

// The events other than OnAdLoaded are raised only by a real ad service.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public abstract class AdView
    {
        readonly string kind;
        protected bool loaded;
        internal bool showing;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected AdView(string kind) { this.kind = kind; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            showing = true;
            Debug.Log("Ad " + kind + " shown");
        }

        public void Destroy()
        {
            showing = false;
            Debug.Log("Ad " + kind + " destroyed");
        }
    }
}
