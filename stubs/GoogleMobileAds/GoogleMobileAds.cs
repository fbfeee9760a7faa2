// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a plain ad service where a non-empty unit id loads and a shown ad runs through its events at once; an InterstitialAd is used once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        private static readonly List<string> log = new List<string>();

        static MobileAds()
        {
            Engine.Resetting += () =>
            {
                log.Clear();
                RewardBasedVideoAd.Drop();
            };
        }

        // HOST: what the ad service was asked to do, in order (also printed).
        public static IReadOnlyList<string> Log
        {
            get { return log.ToArray(); }
        }

        /// <summary>
        /// Only records the call; the real SDK starts its own initialization here.
        /// </summary>
        public static void Initialize(string appId)
        {
            Record("Initialize " + appId);
        }

        internal static void Record(string line)
        {
            log.Add(line);
            Console.WriteLine("[admob] " + line);
        }

        internal static bool Load(string kind, string adUnitId, object sender, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                Record(kind + " load failed: no ad unit id");
                if (failed != null) failed(sender, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
                return false;
            }
            Record(kind + " loaded " + adUnitId);
            if (loaded != null) loaded(sender, EventArgs.Empty);
            return true;
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString() { return name; }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            // The request is ignored, and OnAdLoaded or OnAdFailedToLoad is raised before LoadAd
            // returns, with no network involved; the real SDK fetches the ad and raises these
            // events later.
            MobileAds.Load("Banner(" + size + ", " + position + ")", adUnitId, this, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Destroy()
        {
            MobileAds.Record("Banner destroyed " + adUnitId);
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        private bool shown;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // One use only: once shown, this object loads nothing more; a new InterstitialAd is needed.
            if (shown)
            {
                MobileAds.Record("Interstitial load failed: already shown " + adUnitId);
                if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Ad already shown" });
                return;
            }
            // Set before the events: a handler may look at IsLoaded or load again.
            loaded = !string.IsNullOrEmpty(adUnitId);
            MobileAds.Load("Interstitial", adUnitId, this, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            // Used up before the close handler, which commonly loads the next one.
            loaded = false;
            shown = true;
            MobileAds.Record("Interstitial shown " + adUnitId);
            // OnAdOpening and OnAdClosed are raised back to back inside Show; in the real SDK,
            // OnAdClosed waits until the user dismisses the ad.
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    // MobileAds holds the reset hook that drops this instance.
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MobileAds).TypeHandle);
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        internal static void Drop()
        {
            instance = null;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = !string.IsNullOrEmpty(adUnitId);
            MobileAds.Load("RewardBasedVideo", adUnitId, this, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            MobileAds.Record("RewardBasedVideo shown " + adUnitId);
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            // Every shown video grants a reward, always 1 of type coins; in the real SDK the
            // reward comes only when the video is watched through, with the type and amount set
            // for the ad unit.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
