/*
 * Runs a rewarded-video button. Its sprite and colour show whether ADManager reports a ready
 * video, and they refresh on enable and whenever a video finishes loading. A click logs analytics
 * and shows the video. On success it adds GameData.Ins.RewardVidoeAddCoin coins, logs success,
 * invokes OnRewarded and plays the tip sound 0.5 seconds later. Every subscription made in
 * OnEnable is removed in OnDisable.
 */
using Dorrimex.UI;
using Game;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [RequireComponent(typeof(Image))]
    public class UIRewardedVideoBtn : MonoBehaviour
    {
        public Sprite ImageEnable;
        public Sprite ImageDisable;
        public Color ColorEnable = Color.white;
        public Color ColorDisable = Color.white;
        /// <summary>
        /// This label identifies the button in every analytics event it sends.
        /// </summary>
        public string UIName;
        /// <summary>
        /// Starts as an empty delegate, so it can be invoked with no subscribers without a null
        /// check.
        /// </summary>
        public Action OnRewarded = ()=> { };
        protected Image Image;

        public void Awake()
        {
            Image = GetComponent<Image>();
           
        }

        public void OnEnable()
        {
            RefreshStatus();
            GardeTor.AD.ADManager.Instance.OnRewardVideoLoaded += OnRewardedVideoLoaded;
            UIEventListener.Get(gameObject).onClick += OnClick;
        }

        public void OnDisable()
        {
            GardeTor.AD.ADManager.Instance.OnRewardVideoLoaded -= OnRewardedVideoLoaded;
            UIEventListener.Get(gameObject).onClick -= OnClick;

        }

        public void OnRewardedVideoLoaded()
        {
            RefreshStatus();
        }

        public void RefreshStatus()
        {
            // A "ready" analytics event is logged each time the status refreshes while a video is
            // available.
            bool ready = GardeTor.AD.ADManager.Instance.IsRewardedVideoReady();
            Image.sprite = ready ? ImageEnable : ImageDisable;
            Image.color = ready ? ColorEnable : ColorDisable;
            if (ready)
            {
                GardeTor.Analysis.AnalysisManager.Instance.Event("RewardADData", "RewardADReady", UIName, 1);
            }
        }

        public void OnClick(GameObject go, PointerEventData data)
        {
            GardeTor.Analysis.AnalysisManager.Instance.Event("RewardADData", "RewardADShow", UIName, 1);
            // The click is not gated on readiness. Coins and rewards depend only on the flag
            // passed to the callback.
            GardeTor.AD.ADManager.Instance.ShowRewardedVideo((ret) =>
            {
                if (ret)
                {
                    GameClient.Client.Ins.Coin += GameData.Ins.RewardVidoeAddCoin;
                    GardeTor.Analysis.AnalysisManager.Instance.Event("RewardADData", "RewardADSuccess", UIName, 1);
                    OnRewarded();
                    this.ExecuteDelay(() =>
                    {
                        SoundManager.Ins.PlayGotTip();
                    },0.5f);
                }
            });
        }
    }
}
