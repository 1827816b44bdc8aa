/*
 * Plays the reward celebration for the linked rewarded-video button. It listens to that button's
 * OnRewarded only while enabled. On a reward, after 0.5 seconds, it restarts every child tween
 * tagged "Tip" and plays the tip sound. It then plays Effect1 at once, Effect3 after 0.7 seconds
 * and Effect2 after 1 second, but only when Effect1 and Effect2 are assigned.
 */
using Dorrimex.UI.Tween;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIRewardedVideoAnima : MonoBehaviour
    {
        public UIRewardedVideoBtn UIRewardedVideoBtn;
        public Image TipImage;
        public Dorrimex.Util.ParticleSpwaner Effect1;
        public Dorrimex.Util.ParticleSpwaner Effect2;
        public Dorrimex.Util.ParticleSpwaner Effect3;
        [System.NonSerialized]
        public List<TweenBase> TipAnima;
        public void Awake()
        {
            // Collects the child tweens tagged "Tip" once, and OnRewarded replays them.
            TipAnima = GetComponentsInChildren<TweenBase>().Find(tween => tween.Tag == "Tip");

        }

        public void OnEnable()
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable keeps repeated enables from
            // stacking handlers.
            UIRewardedVideoBtn.OnRewarded += OnRewarded;
        }
        public void OnDisable()
        {
            UIRewardedVideoBtn.OnRewarded -= OnRewarded;

        }

        public void OnRewarded()
        {
            this.ExecuteDelay(() =>
            {
                for (int i = 0; i < TipAnima.Count; i++)
                {
                    var tween = TipAnima[i];
                    // Each tween is reset to its start before it restarts, so a second reward
                    // replays the animation from the beginning.
                    tween.SetStart();
                    tween.Restart();
                }
                SoundManager.Ins.PlayGotTip();
                if (Effect1 != null && Effect2 != null)
                {
                    Effect1.Play();
                    this.ExecuteDelay(() =>
                    {
                        Effect2.Play();
                    }, 1);
                    this.ExecuteDelay(() =>
                    {
                        Effect3.Play();
                    }, 0.7f);
                }
            }, 0.5f);
        }
    }
}
