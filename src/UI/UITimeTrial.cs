/*
 * Runs the time-trial menu, where the player picks a chapter from the mode dropdown and a section
 * from the rank dropdown, then presses a time-limit button that starts a TimeTrail game. Awake
 * wires the back and settings buttons, then Init labels the time buttons, hooks the dropdown
 * toggles and masks, and builds the chapter list through InitModeBtn, which builds the section
 * list through InitRankBtn. SelectChapterIndex and SelectSectionIndex hold the shared selection.
 * Every selection change calls Refresh, which labels each time button with its saved solve count
 * for the current chapter, section and limit.
 */
namespace UI
{
    using Dorrimex.UI;
    using Game;
    using UnityEngine;
    using UnityEngine.UI;
    using Dorrimex.Inspector;
    using System.Collections.Generic;

    public class UITimeTrial : UIBehaviour<UITimeTrial>
    {
        public Transform ModeBtnTrans;
        public Transform RankBtnTrans;

        public GameObject ModeBtnMask;
        public GameObject RankBtnMask;
        public GameObject UITimeModeBtnPrefab;
        public GameObject UITimeRankBtnPrefab;

        public GameObject BtnBack;
        public Button BtnMode;
        public Button BtnRank;

        public GameObject BtnAddCoin;
        public GameObject BtnSetting;

        [Reorderable]
        public List<GameObject> BtnTimes;

        [Reorderable]
        public List<int> Times;

        [System.NonSerialized()]
        public int SelectChapterIndex;

        [System.NonSerialized()]
        public int SelectSectionIndex;

        /// <summary>
        /// Open flags for the two dropdowns; BtnMode and BtnRank toggle them, and choosing an entry
        /// or clicking a mask clears them.
        /// </summary>
        bool _isModeOpen;
        bool _isRankOpen;

        public override void Awake()
        {
            base.Awake();
            UIEventListener.Get(BtnBack).onClick += (go, data) => Back();

            UIEventListener.Get(BtnSetting).onClick += (go, data) => {
                UIOption.Ins.Show();
            };
            Init();
        }

        /// <summary>
        /// Refreshing on every enable makes the solve counts match the current saved data when the
        /// menu reappears.
        /// </summary>
        public void OnEnable()
        {
            Refresh();
        }

        public void Init()
        {
            // BtnTimes and Times are parallel lists, so Times must have at least as many entries.
            // Times[i] is in seconds and is labelled with integer division: 300 gives "5 minutes"
            // and 90 gives "1 minutes".
            for (var i = 0; i < BtnTimes.Count; i++)
            {
                var btn = BtnTimes[i];

                var time = Times[i];
                string msg = time / 60 + " minutes";
                btn.transform.Find("TimeText").GetComponent<Text>().text = msg;

                // The lambda captures the per-iteration local time, so each button starts the game
                // with its own limit.
                UIEventListener.Get(btn).onClick += (go, data) =>
                {
                    UIGame.Ins.Show();
                    // The game screen is shown first, then the shared TimeTrail mode object gets
                    // this button's limit and is started.
                    var mode = GameModeBase.GetGameModeBase(GameMode.TimeTrail) as GameModeTimeTrail;
                    mode.TimeLimit = time;
                    mode.GameStart();
                };
            }

            UIEventListener.Get(ModeBtnMask).onClick += (go, data) =>
            {
                _isModeOpen = false;
                ModeBtnMask.gameObject.SetActive(false);
                RankBtnMask.gameObject.SetActive(false);
            };
            UIEventListener.Get(RankBtnMask).onClick += (go, data) =>
            {
                _isRankOpen = false;
                ModeBtnMask.gameObject.SetActive(false);
                RankBtnMask.gameObject.SetActive(false);
            };

            // Opening either dropdown hides the other's mask, so at most one list is visible.
            UIEventListener.Get(BtnMode.gameObject).onClick += (go, data) =>
            {
                _isModeOpen = !_isModeOpen;
                ModeBtnMask.gameObject.SetActive(_isModeOpen);
                RankBtnMask.gameObject.SetActive(false);
            };
            UIEventListener.Get(BtnRank.gameObject).onClick += (go, data) =>
            {
                _isRankOpen = !_isRankOpen;
                ModeBtnMask.gameObject.SetActive(false);
                RankBtnMask.gameObject.SetActive(_isRankOpen);
            };
            InitModeBtn();
            Refresh();
        }

        public void InitModeBtn()
        {
            // The chapter list is rebuilt from scratch. Chapters whose Mode is TimeTrial are
            // skipped, but the index keeps each chapter's position in GameData.Ins.Chapters,
            // because SelectChapterIndex addresses that full list.
            ModeBtnTrans.ClearChild();
            for (var i = 0; i < GameData.Ins.Chapters.Count; i++)
            {
                var chapter = GameData.Ins.Chapters[i];
                if (chapter.Mode == LevelModeType.TimeTrial) continue;
                var btn = Instantiate(UITimeModeBtnPrefab, ModeBtnTrans);
                var image = btn.GetComponent<Image>();
                image.color = chapter.BackColor;
                SetBtnText(btn, chapter.Name);
                // The loop variable is copied into a local so that each click handler captures its
                // own chapter index.
                var index = i;
                UIEventListener.Get(btn).onClick += (o, data) =>
                {
                    _isModeOpen = false;
                    ModeBtnMask.gameObject.SetActive(false);
                    RankBtnMask.gameObject.SetActive(false);
                    SelectChapterIndex = index;
                    SetBtnText(BtnMode.gameObject, chapter.Name);
                    // The section list is rebuilt for the new chapter and the selection goes back
                    // to section 0, so every listed chapter needs at least one SectionDesc entry.
                    InitRankBtn();
                    SelectSectionIndex = 0;
                    SetBtnText(BtnRank.gameObject, chapter.SectionDesc[0]);
                    Refresh();
                };
            }
            // The starting selection is chapter 0 and its first section.
            InitRankBtn();
            SelectChapterIndex = 0;
            SetBtnText(BtnMode.gameObject, GameData.Ins.Chapters[0].Name);
            SelectSectionIndex = 0;
            SetBtnText(BtnRank.gameObject, GameData.Ins.Chapters[0].SectionDesc[0]);
            Refresh();
        }

        public void InitRankBtn()
        {
            RankBtnTrans.ClearChild();
            // One button is made per SectionList entry but labelled from SectionDesc, so
            // SectionDesc must be at least as long as SectionList.
            for (var i = 0; i < GameData.Ins.Chapters[SelectChapterIndex].SectionList.Count; i++)
            {
                var chapter = GameData.Ins.Chapters[SelectChapterIndex];
                var btn = Instantiate(UITimeRankBtnPrefab, RankBtnTrans);
                SetBtnText(btn, chapter.SectionDesc[i]);
                var index = i;
                UIEventListener.Get(btn).onClick += (o, data) =>
                {
                    _isRankOpen = false;
                    ModeBtnMask.gameObject.SetActive(false);
                    RankBtnMask.gameObject.SetActive(false);
                    SelectSectionIndex = index;
                    SetBtnText(BtnRank.gameObject, chapter.SectionDesc[index]);
                    Refresh();
                };
            }
        }

        public void SetBtnText(GameObject btn, string text)
        {
            // Every button this labels must have a child named GridText with a Text component.
            btn.transform.Find("GridText").GetComponent<Text>().text = text;
        }

        public void Refresh()
        {
            // Both selection indices must be valid for the current chapter, or the lookups below
            // go out of range.
            var chapter = GameData.Ins.Chapters[SelectChapterIndex];
            for (var i = 0; i < BtnTimes.Count; i++)
            {
                var btn = BtnTimes[i];
                var time = Times[i];
                string msg = time / 60 + " minutes";
                btn.transform.Find("TimeText").GetComponent<Text>().text = msg;
                // The save key joins the chapter mode, section description and limit: mode M,
                // section "S" and limit 300 give "TimeTrail_M_S_300_Solved".
                var saveKey = "TimeTrail_" + chapter.Mode + "_" + chapter.SectionDesc[SelectSectionIndex] + "_" + Times[i] + "_Solved";
                // int.MaxValue marks a missing record, which is shown as "-". Any stored value,
                // including 0, is shown as "N Solved".
                var solved = SaveData.Get<int>(saveKey, int.MaxValue);
                string solvedMsg;
                if (solved != int.MaxValue)
                {
                    solvedMsg = solved + " Solved";
                }
                else
                {
                    solvedMsg = "-";
                }
                btn.transform.Find("SolvedText").GetComponent<Text>().text = solvedMsg;
            }
        }
    }
}
