/*
 * Normal mode logs analytics events when a level starts and when it is won, and shows the clear
 * screen 0.65 seconds after a win.
 */
using Dorrimex.Extension;
using Dorrimex.UI;
using GardeTor.Analysis;
using UnityEngine;

namespace Game
{
    public class GameModeNormal : GameModeBase<GameModeNormal>
    {
        public override void GameUpdate()
        {

        }
        /// <summary>
        /// 游戏开始
        /// </summary>
        public override void GameStart()
        {
            base.GameStart();
            var level = GameModeBase.Ins.Level;
            AnalysisManager.Instance.Event("LevelData", "Mode", level.Mode.ToString());
            AnalysisManager.Instance.Event("LevelData", "Size", level.Width + "x" + level.Height );
            AnalysisManager.Instance.Event("LevelData", "LevelStart", level.Key);
        }

        /// <summary>
		/// 游戏完成
		/// </summary>
		public override void GameComplete()
        {
            // The phase is checked here as well, because the base guard only returns from the base
            // method; without it, a repeat call would log another win and show the screen again.
            if (Phase == GamePhase.Complete) return;
            base.GameComplete();
            var level = GameModeBase.Ins.Level;
            AnalysisManager.Instance.Event("LevelData", "LevelWin", level.Key);
            this.ExecuteDelay(() =>
            {
                UI.UIClear.Ins.Show();
            },0.65f);
            
        }
    }
}
