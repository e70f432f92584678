// Stands in for the Google Mobile Ads (AdMob) SDK: a plain stand-in, no ad service is rebuilt; ads load at once and close themselves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Requests carry nothing: keywords, ad unit ids, sizes and positions are all ignored, and no
    /// load or open event is raised. An interstitial's Show also runs, and later closes, when
    /// nothing was loaded, where the real SDK shows no ad.
    /// </summary>
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        private bool loaded;
        private static readonly List<KeyValuePair<float, InterstitialAd>> closings = new List<KeyValuePair<float, InterstitialAd>>();

        static InterstitialAd()
        {
            Engine.Ticked += OnTicked;
            Engine.Unloading += () => closings.Clear();
        }

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The ad closes half a second later, on a frame, never inside this call.
        public void Show()
        {
            loaded = false;
            Engine.Records.Add("interstitial shown (AdMob)");
            closings.Add(new KeyValuePair<float, InterstitialAd>(Time.time + 0.5f, this));
        }

        private static void OnTicked()
        {
            foreach (var closing in closings.ToArray())
            {
                if (Time.time < closing.Key)
                    continue;
                closings.Remove(closing);
                Engine.Records.Add("interstitial closed (AdMob)");
                closing.Value.OnAdClosed?.Invoke(closing.Value, EventArgs.Empty);
            }
        }
    }

    public class BannerView
    {
        // For the host's screen.
        public static bool IsShown { get; private set; }

        static BannerView()
        {
            Engine.Unloading += () => IsShown = false;
        }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            SetShown(true);
        }

        public void Hide()
        {
            SetShown(false);
        }

        private static void SetShown(bool shown)
        {
            if (IsShown == shown)
                return;
            IsShown = shown;
            Engine.Records.Add(shown ? "banner shown" : "banner hidden");
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }
}
