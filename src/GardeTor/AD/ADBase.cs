/*
 * Every call to set up, load, check or show an ad is a virtual that does nothing here, and both
 * ready checks answer false. A platform overrides only what it supports. Outcomes come back
 * through the public callback fields, which callers may replace before showing an ad.
 */
using System;
using UnityEngine;

namespace GardeTor.AD
{
    /// <summary>
    /// The ad layer every platform implements: banner, interstitial, integral wall, video and
    /// rewarded video, and the callbacks an implementation raises when an ad reports back.
    /// </summary>
    public class ADBase : MonoBehaviour
    {
        /// <summary>
        /// Called with the rewarded video's outcome; ShowRewardedVideo puts the caller's
        /// callback here.
        /// </summary>
        public Action<bool> OnRewardVideo = success => { };
        /// <summary>
        /// Each callback starts as an empty delegate, so an implementation can raise it without a
        /// null check even if no caller has set it.
        /// </summary>
        public Action OnRewardVideoLoaded = () => { };
        public Action OnRewardVideoLoadFailed = () => { };
        public Action<bool> OnBanner = success => { };
        public Action<bool> OnInterstitial = success => { };
        public Action<bool> OnVideo = success => { };
        public Action<bool, int> OnIntegral = (success, count) => { };

        /// <summary>
        /// Only logs the app ID; a platform does its real start-up in an override.
        /// </summary>
        public virtual void Init(string appID)
        {
            ADDebug.Log("Init " + appID);
        }

        public virtual void OnInit(bool success)
        {
        }

        public virtual void SetBanner(string unitID, ShowLocType location = ShowLocType.Bottom)
        {
        }

        public virtual void ShowBanner()
        {
        }

        public virtual void OnShowBanner(bool success)
        {
        }

        public virtual void SetInterstitial(string unitID)
        {
        }

        public virtual void LoadInterstitial(Action onDone = null)
        {
        }

        /// <summary>
        /// Without an override, no interstitial and no rewarded video is ever reported ready.
        /// </summary>
        public virtual bool IsInterstitialReady()
        {
            return false;
        }

        public virtual void ShowInterstitial()
        {
        }

        public virtual void StopInterstitial()
        {
        }

        public virtual void SetIntegral(string unitID)
        {
        }

        public virtual void ShowIntegral()
        {
        }

        public virtual void SetVideo(string unitID)
        {
        }

        public virtual void ShowVideo()
        {
        }

        public virtual void SetRewardedVideo(string unitID)
        {
        }

        public virtual void LoadRewardedVideo(Action onDone = null)
        {
        }

        public virtual bool IsRewardedVideoReady()
        {
            return false;
        }

        public virtual void ShowRewardedVideo(Action<bool> callback)
        {
        }

        public virtual void StopRewardedVideo()
        {
        }
    }
}
