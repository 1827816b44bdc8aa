/*
 * Drives one chapter button. It shows the chapter's colours, its face or lock icon, its progress,
 * name and description. A press and release counts as a tap only when UIMode's scroll position
 * moved by 0.001 or less. A tap on a locked chapter asks for confirmation and then pays coins to
 * unlock it. A tap on an unlocked chapter opens either the time-trial panel or the regular level
 * panel. SetChapter must run before RefreshChapter or OnClick, because both read Chapter without a
 * null check.
 */
using Dorrimex.Pool;
using Dorrimex.UI;
using Dorrimex.Util;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIModeBtn : MonoBehaviour
    {
        public Image Back;
        public Image FaceBack;
        public Image Face;
        public Image Lock;
        public Text ModeProcess;
        public Text ModeName;
        public Text ModeDesc;
        public GameObject EffectUnlock;
        public Dorrimex.UI.Tween.TweenPosition TweenPosition;
        public Animator FaceAnimator;
        /// <summary>
        /// Holds the pooled unlock effect so that OnDisable can return it to the pool.
        /// </summary>
        private GameObject _effectUnlock;

        protected Game.ChapterData Chapter;
        [NonSerialized]
        public bool IsMoving = false;
        private float _movePos;

        public void Awake()
        {
            UIEventListener.Get(gameObject).onDown += OnDown;
            UIEventListener.Get(gameObject).onUp += OnUp;
        }

        public void OnEnable()
        {
            // This can run during Instantiate, before SetChapter has assigned Chapter, which is
            // why RefreshAnima returns early when Chapter is null.
            RefreshAnima();
        }

        public void RefreshAnima()
        {
            if (Chapter == null)
            {
                return;
            }
            // A locked chapter uses animation index 0. An unlocked chapter picks a random index
            // from RandUtil.RandInt(1, 6) each time the button is refreshed.
            if (Chapter.Lock)
            {
                FaceAnimator.SetInteger("AnimaIndex", 0);
            }
            else
            {
                var index = RandUtil.RandInt(1, 6);
                FaceAnimator.SetInteger("AnimaIndex", index);
            }
        }

        public void OnDown(GameObject go, PointerEventData data)
        {
            IsMoving = true;
            _movePos = UIMode.Ins.ScrollRect.verticalNormalizedPosition;
        }


        /// <summary>
        /// The button reads the shared UIMode scroll rect, not one of its own. For example, a press
        /// at 0.5000 and a release at 0.5005 differ by 0.0005, which counts as a tap and calls
        /// OnClick.
        /// </summary>
        public void OnUp(GameObject go, PointerEventData data)
        {
            var pos = UIMode.Ins.ScrollRect.verticalNormalizedPosition;
            if (Math.Abs(pos - _movePos) > 0.001f)
            {
                IsMoving = true;
            }
            else
            {
                IsMoving = false;
            }
            if (!IsMoving)
            {
                OnClick();
            }
        }

        public void SetChapter(Game.ChapterData chapter)
        {
            Chapter = chapter;
            RefreshChapter();
        }

        public void RefreshChapter()
        {
            Back.color = Chapter.Lock ? Chapter.LockBackColor : Chapter.BackColor;
            FaceBack.color = Chapter.Lock ? Chapter.LockFaceColor : Chapter.FaceColor;
            Face.sprite = Chapter.Face;
            Face.gameObject.SetActive(!Chapter.Lock);
            Lock.gameObject.SetActive(Chapter.Lock);

            // A time-trial chapter has no level count to show. Other chapters show passed levels
            // over total levels, for example "3/10".
            if (Chapter.Mode == Game.LevelModeType.TimeTrial)
            {
                ModeProcess.text = "Unlimited";
            }
            else
            {
                ModeProcess.text = Chapter.PassLevelCount + "/" + Chapter.LevelList.Count;
            }
            ModeName.text = Chapter.Name;
            ModeDesc.text = Chapter.Desc;
        }

        public void Unlock()
        {
            Chapter.UnLock();
            // The effect is spawned from the "Effect" pool, parented to this button and given a
            // reset local transform, so it appears at the button.
            _effectUnlock=PoolManager.Ins["Effect"].Spawn(EffectUnlock);
            _effectUnlock.transform.SetParent(transform);
            _effectUnlock.transform.ResetLocal();
        }

        public void OnDisable()
        {
            if(_effectUnlock!=null)
            {
                PoolManager.Ins["Effect"].Despawn(_effectUnlock);
                _effectUnlock = null;
            }
        }

        public void OnClick()
        {
            SoundManager.Ins.PlayClick();
            // A locked chapter only opens the unlock confirmation and returns. It never navigates.
            if (Chapter.Lock)
            {
                var title = LanguageData.Get("UNLCOK_MODE_TITILE", string.Empty);
                var msg = string.Format(LanguageData.Get("UNLCOK_MODE_TEXT", string.Empty), Chapter.UnlockValue);
                UIMessageBox.Ins.ShowConfirm(title, msg, (ret) =>
                {
                    if (ret)
                    {
                        // With 80 coins and an unlock value of 100, only a warning is shown and
                        // nothing changes. With 150 coins, the chapter unlocks and 50 coins
                        // remain.
                        if(GameClient.Client.Ins.Coin<Chapter.UnlockValue)
                        {
                            UIMessageBox.Ins.ShowMessage("Warning", "Coin not enugh.",null);
                            return;
                        }
                        Unlock();
                        GameClient.Client.Ins.Coin -= Chapter.UnlockValue;
                        GardeTor.Analysis.AnalysisManager.Instance.Event("TipsCostData", "UnlockMode", Chapter.Mode.ToString(), Chapter.UnlockValue);
                        // The visuals are refreshed after unlocking, so the lock icon hides and
                        // the face animation switches to a random nonzero index.
                        RefreshChapter();
                        RefreshAnima();

                    }
                });
                return;
            }
            if (Chapter.Mode == Game.LevelModeType.TimeTrial)
            {
                UITimeTrial.Ins.Show();
            }
            else
            {
                // UIRegular reads Chapter in OnUISpawn and in its scroller callbacks, so Chapter
                // is assigned before Show. JumpTo runs after Show so that it uses the chapter's
                // stored page.
                UIRegular.Ins.Chapter = Chapter;
                UIRegular.Ins.Show();
                UIRegular.Ins.JumpTo(Chapter.ShowPageIndex);
            }

        }
    }
}
