/*
 * Builds the vertical list of chapter buttons and controls the mode-selection screen's share and
 * settings buttons. On Awake the list is built once from GameData.Ins.Chapters and then hidden.
 * Each Enable refreshes every button, replays their slide-in tweens one after another, and then
 * shows the list. Pointer down and up on the scroll rect record whether the list moved between
 * press and release.
 */
using Dorrimex.UI;
using Facebook.Unity;
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIMode : UIBehaviour<UIMode>
    {
        public UIModeBtn ModeBtnPrefab;
        public Transform ModeListTrans;
        public ScrollRect ScrollRect;
        public GameObject BtnShare;
        public GameObject BtnAddCoin;
        public GameObject BtnSetting;

        protected List<UIModeBtn> UIModeBtnList;
        [NonSerialized]
        public bool IsMoving = false;
        private float _movePos;

        public float ShowIntervialTime = 0.15f;
        public override void Awake()
        {
            base.Awake();
            // The share link uses the URL, title and description held in ADGlobal.Ins.
            UIEventListener.Get(BtnShare).onClick += (go, data) =>
            {
                FB.ShareLink(new Uri(GardeTor.AD.ADGlobal.Ins.ShareUrl), GardeTor.AD.ADGlobal.Ins.ShareTitle, GardeTor.AD.ADGlobal.Ins.ShareDesc);
            };
            UIEventListener.Get(BtnSetting).onClick += (go, data) =>
            {
                UIOption.Ins.Show();
            };
            UIEventListener.Get(ScrollRect.gameObject).onDown += OnDown;
            UIEventListener.Get(ScrollRect.gameObject).onUp += OnUp;
            InitModeList();
        }
        public void OnDown(GameObject go, PointerEventData data)
        {
            IsMoving = true;
            _movePos = ScrollRect.verticalNormalizedPosition;
        }


        /// <summary>
        /// Any change in the normalized vertical position larger than 0.000001 between press and
        /// release counts as a drag and leaves IsMoving true.
        /// </summary>
        public void OnUp(GameObject go, PointerEventData data)
        {
            var pos = ScrollRect.verticalNormalizedPosition;
            if (Math.Abs(pos - _movePos) > 0.000001f)
            {
                IsMoving = true;
            }
            else
            {
                IsMoving = false;
            }
        }

        public override void Enable()
        {
            base.Enable();

            for (int i = 0; i < UIModeBtnList.Count; i++)
            {
                var btn = UIModeBtnList[i];
                btn.RefreshChapter();
                // The tweens are staggered by list index: with ShowIntervialTime 0.15, button 3
                // starts its tween after 0.45 seconds.
                var time = i * ShowIntervialTime;
                var tween = btn.TweenPosition;
                // Each tween is reset to its start before the delay is set, so every Enable
                // replays the slide-in from the beginning.
                tween.SetStart();
                tween.StartDelay = time;
                tween.Restart();
            }
            ModeListTrans.gameObject.SetActive(true);
        }

        public void InitModeList()
        {
            // Old children are cleared first, so calling this again rebuilds the list instead of
            // adding duplicates.
            ModeListTrans.ClearChild();
            UIModeBtnList = new List<UIModeBtn>();
            for (int i = 0; i < GameData.Ins.Chapters.Count; i++)
            {
                var chapter = GameData.Ins.Chapters[i];
                var btn = Instantiate(ModeBtnPrefab).GetComponent<UIModeBtn>();
                btn.transform.SetParent(ModeListTrans);
                btn.SetChapter(chapter);
                var eventListener = UIEventListener.Get(btn.gameObject);
                // Registers the scroll rect with each button's listener.
                eventListener.SetScrollRect(ScrollRect);
                UIModeBtnList.Add(btn);
            }
            // The list stays hidden until Enable activates it, which happens after the tweens have
            // been reset to their start.
            ModeListTrans.gameObject.SetActive(false);
        }

    }
}
