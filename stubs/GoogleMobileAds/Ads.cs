// Stand-in for the rest of the Google Mobile Ads plugin (an ad service, not here): ads "load"
// at once and raise OnAdLoaded, unless MobileAds.Offline is set (then the load fails); Show
// opens and closes the ad, and a rewarded video starts and rewards in between. Each shows as a
// log line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>While set, every load fails with a network error.</summary>
        public static bool Offline;

        public static void Initialize(string appId) { Debug.Log("ads: initialize " + appId); }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class AdSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    /// <summary>No mediation network is here, so the extras are not kept.</summary>
    public abstract class MediationExtras
    {
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The extras are dropped; the request Build returns carries nothing, unlike the real
            /// builder.
            /// </summary>
            public Builder AddMediationExtras(MediationExtras extras) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>What the three ad kinds share: the events, loading and showing.</summary>
    public abstract class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected string Kind;
        protected string UnitId;
        bool m_Loaded;

        public bool IsLoaded() { return m_Loaded; }

        /// <summary>
        /// Always "stub"; the real method names the mediation adapter that served the ad.
        /// </summary>
        public string MediationAdapterClassName() { return "stub"; }

        protected void Load(string unitId)
        {
            UnitId = unitId;
            if (MobileAds.Offline)
            {
                Debug.Log("ads: " + Kind + " failed to load");
                if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
                return;
            }
            m_Loaded = true;
            Debug.Log("ads: " + Kind + " loaded (" + UnitId + ")");
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        protected void Open()
        {
            Debug.Log("ads: " + Kind + " shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
        }

        protected void Close()
        {
            m_Loaded = false;
            Debug.Log("ads: " + Kind + " closed");
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Kind = "banner " + adSize.Width + "x" + adSize.Height + " " + position;
            UnitId = adUnitId;
        }

        /// <summary>
        /// Loading only marks the banner loaded and logs it; nothing is displayed, whereas the real
        /// BannerView shows once loaded.
        /// </summary>
        public void LoadAd(AdRequest request) { Load(UnitId); }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId)
        {
            Kind = "interstitial";
            UnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) { Load(UnitId); }

        public void Show()
        {
            if (!IsLoaded()) return;
            Open();
            Close();
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        static RewardBasedVideoAd s_Instance;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new RewardBasedVideoAd();
                    Host.Resetting += () => s_Instance = null;
                }
                return s_Instance;
            }
        }

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { Kind = "rewarded video"; }

        public void LoadAd(AdRequest request, string adUnitId) { Load(adUnitId); }

        public void Show()
        {
            if (!IsLoaded()) return;
            Open();
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            Debug.Log("ads: " + Kind + " rewarded");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            Close();
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.AdColony
{
    public class AdColonyMediationExtras : MediationExtras
    {
        public void SetUserId(string userId) { }
        public void SetZoneId(string zoneId) { }
        public void SetShowPrePopup(bool show) { }
        public void SetShowPostPopup(bool show) { }
        public void SetTestMode(bool testMode) { }
        public void SetGDPRRequired(bool required) { }
        public void SetGDPRConsentString(string consent) { }
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public abstract class VungleMediationExtras : MediationExtras
    {
        public void SetAllPlacements(string[] placements) { }
    }

    public class VungleInterstitialMediationExtras : VungleMediationExtras
    {
    }

    public class VungleRewardedVideoMediationExtras : VungleMediationExtras
    {
    }
}
