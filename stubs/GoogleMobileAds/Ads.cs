// Stand-in for the rest of the Google Mobile Ads plugin (an ad service, not here): ads "load"
// at once and raise OnAdLoaded, unless MobileAds.Offline is set (then the load fails); Show
// opens and closes the ad, and a rewarded video starts and rewards in between. Each shows as a
// log line.
using System;
using System.Collections.Generic;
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
        public string Type { get; set; }
        public double Amount { get; set; }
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

    public abstract class MediationExtras
    {
        public Dictionary<string, string> Extras = new Dictionary<string, string>();
    }

    public class AdRequest
    {
        public List<MediationExtras> MediationExtras { get; private set; }

        public class Builder
        {
            readonly List<MediationExtras> m_Extras = new List<MediationExtras>();

            public Builder AddMediationExtras(MediationExtras extras)
            {
                m_Extras.Add(extras);
                return this;
            }

            public AdRequest Build() { return new AdRequest { MediationExtras = m_Extras }; }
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
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            Close();
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.AdColony
{
    public class AdColonyMediationExtras : MediationExtras
    {
        public void SetUserId(string userId) { Extras["user_id"] = userId; }
        public void SetZoneId(string zoneId) { Extras["zone_id"] = zoneId; }
        public void SetShowPrePopup(bool show) { Extras["show_pre_popup"] = show.ToString(); }
        public void SetShowPostPopup(bool show) { Extras["show_post_popup"] = show.ToString(); }
        public void SetTestMode(bool testMode) { Extras["test_mode"] = testMode.ToString(); }
        public void SetGDPRRequired(bool required) { Extras["gdpr_required"] = required.ToString(); }
        public void SetGDPRConsentString(string consent) { Extras["gdpr_consent_string"] = consent; }
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public abstract class VungleMediationExtras : MediationExtras
    {
        public void SetAllPlacements(string[] placements) { Extras["all_placements"] = string.Join(",", placements); }
    }

    public class VungleInterstitialMediationExtras : VungleMediationExtras
    {
    }

    public class VungleRewardedVideoMediationExtras : VungleMediationExtras
    {
    }
}
