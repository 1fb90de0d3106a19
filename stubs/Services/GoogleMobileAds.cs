// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds, GoogleMobileAds.Api; the older API with
// RewardBasedVideoAd): a plain stand-in for the ad service, no network. LoadAd raises OnAdLoaded on the
// next frame (through a GameObject of its own whose Update runs the queued callbacks); Show raises the
// events an ad raises as it is watched to the end; what an ad shows is written with Debug.Log.
using System;
using System.Collections.Generic;
using UnityEngine;

// No clicks and no network here: the failure and leaving events are declared for the callers, never raised.
#pragma warning disable CS0067

namespace GoogleMobileAds
{
    public static class MobileAdsStandIn
    {
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public enum Gender { Unknown }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>Runs the callbacks queued in one frame on the next; one per engine world (EngineLoop.Reset destroys it).</summary>
    internal class AdCallbackRunner : MonoBehaviour
    {
        static AdCallbackRunner current;
        readonly List<KeyValuePair<float, Action>> queued = new List<KeyValuePair<float, Action>>();

        internal static AdCallbackRunner Current
        {
            get
            {
                if (current == null)
                    current = new GameObject("GoogleMobileAds (stand-in)").AddComponent<AdCallbackRunner>();
                return current;
            }
        }

        internal static void NextFrame(Action callback)
        {
            Current.queued.Add(new KeyValuePair<float, Action>(Time.unscaledTime, callback));
        }

        void Update()
        {
            // A frame advances unscaledTime before Update, so what this frame queued waits for the next.
            float now = Time.unscaledTime;
            List<KeyValuePair<float, Action>> due = queued.FindAll(q => q.Key < now);
            queued.RemoveAll(q => q.Key < now);
            foreach (KeyValuePair<float, Action> q in due)
                q.Value();
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        /// <summary>A loaded banner shows at once.</summary>
        public void LoadAd(AdRequest request)
        {
            AdCallbackRunner.NextFrame(() =>
            {
                if (destroyed)
                    return;
                Debug.Log("Ads: banner shown");
                if (OnAdLoaded != null)
                    OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            if (!destroyed)
                Debug.Log("Ads: banner shown");
        }

        public void Hide()
        {
            if (!destroyed)
                Debug.Log("Ads: banner hidden");
        }

        public void Destroy()
        {
            destroyed = true;
            Debug.Log("Ads: banner destroyed");
        }
    }

    /// <summary>What an interstitial and a rewarded video share: loaded on the next frame, shown once.</summary>
    public abstract class FullScreenAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;

        protected void Load()
        {
            AdCallbackRunner.NextFrame(() =>
            {
                loaded = true;
                if (OnAdLoaded != null)
                    OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>The ad plays to the end (Watched raises what happens in between); another needs another LoadAd.</summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("Ads: " + GetType().Name + " shown");
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
            Watched();
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        protected abstract void Watched();
    }

    public class InterstitialAd : FullScreenAd
    {
        /// <summary>Interstitials shown since the process started.</summary>
        public static int timesShown;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        protected override void Watched()
        {
            timesShown++;
        }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        static RewardBasedVideoAd instance;

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        AdCallbackRunner runner;

        /// <summary>The singleton of this engine world: after EngineLoop.Reset a new one, free of the old scene's handlers.</summary>
        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null || !ReferenceEquals(instance.runner, AdCallbackRunner.Current))
                    instance = new RewardBasedVideoAd { runner = AdCallbackRunner.Current };
                return instance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        protected override void Watched()
        {
            if (OnAdStarted != null)
                OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = "energy", Amount = 1 });
        }
    }
}
