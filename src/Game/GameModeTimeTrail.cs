using System;
using System.Collections.Generic;
using Dorrimex.Extension;
using Dorrimex.UI;
using GardeTor.Analysis;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Deals the levels of the chosen section in random order until TimeLimit runs out, then saves
    /// the highest solved count.
    /// </summary>
    public class GameModeTimeTrail : GameModeBase<GameModeTimeTrail>
    {
        /// <summary>
        /// Elapsed game time
        /// </summary>
        [NonSerialized]
        public float GameTime;
        /// <summary>
        /// Time trail, total time limit
        /// </summary>
        [NonSerialized]
        public float TimeLimit;
        /// <summary>
        /// Completed level count
        /// </summary>
        [NonSerialized]
        public int LevelCount;
        /// <summary>
        /// Level list of select section
        /// </summary>
        [NonSerialized]
        public List<LevelData> Section;

        /// <summary>
        /// Selected and shuffled level list in the sections
        /// </summary>
        [NonSerialized]
        public List<LevelData> Levels;

        /// <summary>
        /// Best solved in the current mode and section
        /// </summary>
        public string BestSolvedKey
        {
            get
            {
                var chapter = GameData.Ins.Chapters[UI.UITimeTrial.Ins.SelectChapterIndex];
                // The key changes with the selected chapter, section and TimeLimit. For example, a
                // 180 s limit ends in "_180_Solved", so each limit keeps its own best.
                return "TimeTrail_" + chapter.Mode + "_" + chapter.SectionDesc[UI.UITimeTrial.Ins.SelectSectionIndex] + "_" + TimeLimit + "_Solved";
            }
        }

        /// <summary>
        /// The best solved value of the current mode and section
        /// </summary>
        public int BestSolved
        {
            get
            {
                // int.MaxValue means no best has been saved yet.
                return SaveData.Get(BestSolvedKey, int.MaxValue);
            }
            set { SaveData.Set(BestSolvedKey, value); }
        }

        /// <summary>
        /// 游戏开始
        /// </summary>
        public override void GameStart()
        {
            base.GameStart();
            var chapterIndex = UI.UITimeTrial.Ins.SelectChapterIndex;
            var sectionIndex = UI.UITimeTrial.Ins.SelectSectionIndex;
            Section = GameData.Ins.Chapters[chapterIndex].SectionList[sectionIndex];
            Levels = new List<LevelData>();
            CreateLevelList();
            StartNextLevel();


            // This reset comes after the first level is dealt; the RefreshTime call inside
            // StartNextLevel runs before it.
            LevelCount = 0;
            GameTime = 0;
            // This is the first dealt level, set by StartNextLevel above.
            var level = GameModeBase.Ins.Level;
            var chapter = GameData.Ins.Chapters[UI.UITimeTrial.Ins.SelectChapterIndex];
            var mode = "TimeTrail_"+ chapter.Mode + "_" + chapter.SectionDesc[UI.UITimeTrial.Ins.SelectSectionIndex] + "_"+ TimeLimit;
            AnalysisManager.Instance.Event("LevelData", "Mode", GameModeBase.Ins.Mode.ToString());
            AnalysisManager.Instance.Event("LevelData", "Size", level.Width + "x"+ level.Height);
            AnalysisManager.Instance.Event("LevelData", "LevelStart", mode);
        }
        /// <summary>
        /// Creates the level list.
        /// </summary>
        public void CreateLevelList()
        {
            // Section is copied, so shuffling and removing from Levels leave Section unchanged.
            Levels.Clear();
            for (int i = 0; i < Section.Count; i++)
            {
                Levels.Add(Section[i]);
            }
            Levels.RandSort();
        }
        /// <summary>
        /// Starts the next level.
        /// </summary>
        public void StartNextLevel()
        {
            // When every level has been dealt, the whole section is reshuffled. Levels repeat only
            // after all of them have been played.
            if (Levels == null ||Levels.Count== 0)
            {
                CreateLevelList();
            }
            var level = Levels.First();
            Levels.Remove(level);
            GameInit(level);

            UI.UIGame.Ins.RefreshTime();
            // GameInit sets the phase to Init; it is set back to Gaming at once, so the timer
            // keeps running during the delayed init.
            Phase = GamePhase.Gaming;
        }

        /// <summary>
        /// 游戏逻辑更新
        /// </summary>
        public override void GameUpdate()
        {
            base.GameUpdate();
            GameTime += Time.deltaTime;
            UI.UIGame.Ins.RefreshTime();
            if (GameTime >= TimeLimit)
            {
                // GameComplete sets the phase to Complete, which stops further GameUpdate calls.
                GameComplete();
            }
        }
        /// <summary>
        /// Load next level when clear
        /// </summary>
        public override void GameCheck()
        {
            // The base check is not called, so unfilled cells do not blink and solving one level
            // does not end the run. A solved level is counted once: later checks during the
            // pause before the next level find the phase no longer Gaming.
            if (Phase != GamePhase.Gaming)
            {
                return;
            }
            int completePathCount;
            var isComplete = LinkCore.CheckComplete(Chessboard.Ins, out completePathCount);
            CompletePathCount = completePathCount;
            OnGameStatusChange();

            if (isComplete)
            {
                Chessboard.Ins.PlayHideAnima();
                Lineboard.Ins.PlayHideAnima();
                LevelCount++;

                // The Complete phase stops the timer during the 0.85 s transition, and
                // StartNextLevel sets Gaming again.
                Phase = GamePhase.Complete;
                this.ExecuteDelay(StartNextLevel, 0.85f);
            }
        }

        /// <summary>
		/// 游戏完成
		/// </summary>
		public override void GameComplete()
        {
            if (Phase == GamePhase.Complete) return;
            // In TimeTrail mode the base call only sets the phase; no level pass or move count is
            // saved.
            base.GameComplete();

            // The best is kept when it is higher. For example, a saved 4 and 6 solved this run
            // saves 6.
            if (BestSolved == int.MaxValue || LevelCount > BestSolved)
            {
                BestSolved = LevelCount;
            }

            var chapter = GameData.Ins.Chapters[UI.UITimeTrial.Ins.SelectChapterIndex];
            var mode = "TimeTrail_" + chapter.Mode + "_" + chapter.SectionDesc[UI.UITimeTrial.Ins.SelectSectionIndex] + "_" + TimeLimit;
            AnalysisManager.Instance.Event("LevelData", "LevelWin", mode);

            this.ExecuteDelay(() =>
            {
                UI.UIWellDone.Ins.Show();
                // Minutes are truncated: a TimeLimit of 90 shows 1.
                UI.UIWellDone.Ins.TextMsg.text = string.Format("You Completed {0} Levels in {1} minutes.", LevelCount, (int)(TimeLimit / 60));
            }, 0.5f);
        }
    }
}
