/*
 * Drives the level-clear dialog: Show opens it through the dialog controller, plays the win sound,
 * and plays the Effect_Xingxing particles only when the move count equals the path count. Its
 * buttons go to the next level, return to UIRegular, or share a link through the Facebook SDK.
 * While the dialog is enabled, a reward from UIBtnAds plays the coin particle effect.
 */
using System;
using Dorrimex;
using Dorrimex.UI;
using Facebook.Unity;
using GameClient;
using GardeTor.Analysis;
using GardeTor.AD;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex.Util;

namespace UI
{
    public class UIClear : UIBehaviour<UIClear>
    {
        public GameObject BtnNext;
        public GameObject BtnAds;
        public GameObject BtnBack;
        public GameObject BtnShare;
        public UIRewardedVideoBtn UIBtnAds;
        public ParticleSpwaner Effect_Xingxing;
        public ParticleSpwaner Effect_AddCoin;

        public override void Awake()
        {
            base.Awake();
            // Closes this dialog before asking UIGame to load the next level.
            UIEventListener.Get(BtnNext).onClick += (go, data) =>
            {
                Back();
                UIGame.Ins.NextLevel();
            };
            UIEventListener.Get(BtnBack).onClick += (go, data) =>
            {
                UIController.Ins.BackTo(UIRegular.Ins);       
            };
            UIEventListener.Get(BtnShare).onClick += (go, data) =>
            {
                FB.ShareLink(new Uri(ADGlobal.Ins.ShareUrl),ADGlobal.Ins.ShareTitle,ADGlobal.Ins.ShareDesc,null,null);
            };
        }
        public override void Show()
        {
            UIController.Ins.Dialog.Show(UIName);
            SoundManager.Ins.PlayWin();
            if (Game.GameModeBase.Ins.MoveCount == Game.GameModeBase.Ins.PathCount)
            {
                Effect_Xingxing.Play();
            }
        }

        public void OnEnable()
        {
            // Subscribed here and unsubscribed in OnDisable, so a disabled dialog does not play
            // the coin effect on rewards.
            UIBtnAds.OnRewarded += PlayAdsEffect;
        }
        public  void OnDisable()
        {
            UIBtnAds.OnRewarded -= PlayAdsEffect;
        }

        public void PlayAdsEffect()
        {
            Effect_AddCoin.Play();
        }
    }
}
