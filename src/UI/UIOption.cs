/*
 * Settings dialog. Tapping the background closes it. Reset asks for confirmation, then returns to
 * UIMain and reinitializes the level data. Two sound buttons switch sound on and off. Show opens
 * the panel as a dialog and requests an interstitial ad. Every enable rebuilds the toggle from the
 * stored volume.
 */
using Dorrimex.Pool;
using Dorrimex.UI;
using Dorrimex.UI.AnimePlayer;
using Dorrimex.UI.Tween;
using GameClient;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIOption : UIBehaviour<UIOption>
    {


        public Image ImageBack;
        public GameObject BtnSEOn;
        public GameObject BtnSEOff;
        public GameObject BtnReset;
        public GameObject BtnTutorial;


        public override void Awake()
        {
            base.Awake();
            UIEventListener.Get(ImageBack.gameObject).onClick += delegate (GameObject go, PointerEventData data)
            {
                Back();
            };
            UIEventListener.Get(BtnReset).onClick += delegate (GameObject go, PointerEventData data)
            {
                var title = LanguageData.Get("RESET_TITLE",string.Empty);
                var msg = string.Format(LanguageData.Get("RESET_TEXT", string.Empty));
                UIMessageBox.Ins.ShowConfirm(title, msg, (ret) =>
                {
                    if (ret)
                    {
                        UIController.Ins.BackTo(UIMain.Ins);
                        Client.InitLevelData();
                    }
                });
            };
            // The visible button shows the current state, so pressing the "on" button turns sound
            // off and pressing the "off" button turns it on.
            UIEventListener.Get(BtnSEOn).onClick += delegate (GameObject go, PointerEventData data)
            {
                SetSE(false);
            };
            UIEventListener.Get(BtnSEOff).onClick += delegate (GameObject go, PointerEventData data)
            {
                SetSE(true);
            };
        }



        public override void Show()
        {
            UIController.Ins.Dialog.Show(UIName);
            GardeTor.AD.ADManager.Instance.ShowInterstitial();
        }

        public void OnEnable()
        {
            // Any stored volume above 0.5 counts as on. A stored value of 0.3 reads as off, and
            // SetSE then writes 0 back, so the volume is always normalized to 0 or 1.
            var open = Client.Ins.VolumeSE>0.5f;
            SetSE(open);
        }

        public void SetSE(bool open)
        {
            BtnSEOn.SetActive(open);
            BtnSEOff.SetActive(!open);
            Client.Ins.VolumeSE = open ? 1 : 0;
            // One setting drives both sound effects and background music with the same volume.
            Dorrimex.Sound.SfxManager.Ins.SetVolume(Dorrimex.Sound.SfxType.SE, Client.Ins.VolumeSE);
            Dorrimex.Sound.SfxManager.Ins.SetVolume(Dorrimex.Sound.SfxType.BGM, Client.Ins.VolumeSE);
        }
    }
}
