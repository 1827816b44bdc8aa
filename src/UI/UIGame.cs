/*
 * Runs the in-game HUD for a board of coloured paths. Awake wires each button to a handler. While
 * enabled, the component listens to GameModeBase's init and status events to redraw the level,
 * size, move, flow, best and time texts. The tip and solution actions read the board's solution
 * from Chessboard, rewrite paths through Chessboard and redraw them through Lineboard. Tips cost
 * one coin each, and with no coins a rewarded video is offered first. Level navigation starts a
 * Normal-mode game for the adjacent level, and time-trail games hide those buttons.
 */
using System;
using System.Collections.Generic;
using Dorrimex;
using Dorrimex.UI;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex.Security;
using GameClient;
using GardeTor.AD;
using GardeTor.Analysis;

namespace UI
{
    public class UIGame : UIBehaviour<UIGame>
    {
        public Chessboard Chessboard;
        public Lineboard Lineboard;
        public Guideboard Guideboard;

        public GameObject BtnPrompt;
        public GameObject BtnTip;
        public GameObject BtnRefresh;
        public GameObject BtnPreview;
        public GameObject BtnNext;
        public GameObject BtnMenu;
        public GameObject BtnSetting;

        public Text TextLevel;
        public Text TextRank;
        public Text TextMove;
        public Text TextFlow;
        public Text TextBest;
        public Text TextBestLevelCount;
        public Text TextBestLevelCountValue;
        public Text TextTime;

        /// <summary>
        /// Reset to zero on every game init.
        /// </summary>
        private int _lastCompletePathCount;
        public override void Awake()
        {
            base.Awake();
            UIEventListener.Get(BtnRefresh).onClick += (go, data) => { Refresh(); };
            UIEventListener.Get(BtnPrompt).onClick += (go, data) => { SwitchLight(); };
            UIEventListener.Get(BtnTip).onClick += (go, data) => { ShowTip();};
            // Both level buttons act only during the Gaming phase, and only when the adjacent
            // level exists and is unlocked.
            UIEventListener.Get(BtnPreview).onClick += (go, data) =>
            {
                if (GameModeBase.Ins.Phase != GamePhase.Gaming)
                    return;
                LevelData level = GameModeBase.Ins.Level.PreviousLevel();
                if (level != null && !level.Lock)
                {
                    PreviousLevel();
                }
            };
            UIEventListener.Get(BtnNext).onClick += (go, data) =>
            {
                if (GameModeBase.Ins.Phase != GamePhase.Gaming)
                    return;
                LevelData level = GameModeBase.Ins.Level.NextLevel();
                if (level != null && !level.Lock)
                {
                    NextLevel();
                }
            };
            UIEventListener.Get(BtnMenu).onClick += (go, data) =>
            {
                // Back runs in every mode. In time trail nothing else follows; otherwise the level
                // list is rebuilt for the current chapter and scrolled to its ShowPageIndex page.
                Back();                              
                if(GameModeBase.Ins.Mode == GameMode.TimeTrail)
                {
                    return;
                }
                UIRegular.Ins.InitLevelList(GameModeBase.Ins.Level.Chapter);
                UIRegular.Ins.JumpTo(GameModeBase.Ins.Level.Chapter.ShowPageIndex);
            };
            UIEventListener.Get(BtnSetting).onClick += (go, data) => { UIOption.Ins.Show();};
        }

        public void OnEnable()
        {
            // Logs a readiness analytics event only when a rewarded video is already available at
            // enable time.
            if (ADManager.Instance.IsRewardedVideoReady())
            {
                AnalysisManager.Instance.Event("RewardADData", "RewardADReady", "UIGame", 1);
            }
            // These handlers are detached in OnDisable, so the HUD redraws from game events only
            // while enabled.
            GameModeBase.OnGameInit += OnGameInit;
            GameModeBase.OnGameStatusChange += RefreshGameStatus;
        }
        public void OnDisable()
        {
            GameModeBase.OnGameInit -= OnGameInit;
            GameModeBase.OnGameStatusChange -= RefreshGameStatus;
            Guideboard.Ins.gameObject.SetActive(false);
        }

        public void OnGameInit(LevelData level)
        {
            _lastCompletePathCount = 0;
            RefreshGameInfo(level);
            // RefreshGameStatus runs after RefreshGameInfo, so in time trail its LevelCount value
            // replaces the chapter number written to TextLevel.
            RefreshGameStatus();

            // The guide is shown only for chapter index 0 outside time trail, and is hidden
            // otherwise.
            bool showGuide = (GameModeBase.Ins.Level.ChapterIndex == 0&&GameModeBase.Ins.Mode != GameMode.TimeTrail);
            Guideboard.gameObject.SetActive(showGuide);
            if (showGuide)
            {
                Guideboard.Ins.StartGuide();
            }
        }


        public void RefreshGameInfo(LevelData level)
        {
            // The tutorial check reads the current game's level rather than the argument. For
            // other levels the zero-based ChapterIndex is shown plus one, so index 2 displays as
            // 3.
            if (GameModeBase.Ins.Mode == GameMode.Normal && GameModeBase.Ins.Level.ChapterIndex == 0)
            {
                this.TextLevel.text = "Tutorial";                      
            }
            else
            {
                this.TextLevel.text = (level.ChapterIndex + 1).ToString();     
            }

            // A level 7 wide and 9 high shows "7x9".
            this.TextRank.text = level.Width + "x" + level.Height;
            if (GameModeBase.Ins.Mode == GameMode.TimeTrail)
            {
                BtnNext.gameObject.SetActive(false);
                BtnPreview.gameObject.SetActive(false);
            }
            else
            {
                // Visibility only checks that a neighbour exists, not whether it is locked; the
                // click handlers in Awake check the lock.
                var nextLevel = level.NextLevel(); 
                BtnNext.gameObject.SetActive(nextLevel != null);
                var previousLevel = level.PreviousLevel(); 
                BtnPreview.gameObject.SetActive(previousLevel != null); 
            }
        }

        public void RefreshGameStatus()
        {
            TextBestLevelCount.gameObject.SetActive(GameModeBase.Ins.Mode == GameMode.TimeTrail);
            TextTime.gameObject.SetActive(GameModeBase.Ins.Mode == GameMode.TimeTrail);
            if (GameModeBase.Ins.Mode == GameMode.TimeTrail)
            {
                GameModeTimeTrail gameMode = GameModeBase.Ins as GameModeTimeTrail;
                this.TextLevel.text = gameMode.LevelCount.ToString();
                // int.MaxValue marks a best that was never set and is shown as a dash;
                // BestMoveCount below follows the same rule.
                if (gameMode.BestSolved == int.MaxValue)
                {
                    TextBestLevelCountValue.text = "-";
                }
                else
                {
                    TextBestLevelCountValue.text = gameMode.BestSolved.ToString();
                }
                this.TextBest.text = "-";
            }
            else
            {
                if (GameModeBase.Ins.BestMoveCount == int.MaxValue)
                {
                    this.TextBest.text = "-";
                }
                else
                {
                    this.TextBest.text = GameModeBase.Ins.BestMoveCount.ToString();
                }
            }
            // Shows finished paths over total paths, for example "3/5".
            this.TextFlow.text = GameModeBase.Ins.CompletePathCount + "/" + GameModeBase.Ins.PathCount;    
            this.TextMove.text = GameModeBase.Ins.MoveCount.ToString();            
        }
        public void RefreshTime()
        {
            GameModeTimeTrail gameMode = GameModeBase.Ins as GameModeTimeTrail;
            // The current mode must be a GameModeTimeTrail. The cast truncates toward zero: with a
            // 120 second limit and 45.7 seconds played, 74.3 becomes 74, which is shown as
            // "01:14".
            int totalLeftSeconds = (int)(gameMode.TimeLimit - gameMode.GameTime);
            int leftM = totalLeftSeconds / 60;
            int leftS = totalLeftSeconds % 60;
            TextTime.text = leftM.ToString("D2") + ":" + leftS.ToString("D2");
        }

        public void NextLevel()
        {
            LevelData level = GameModeBase.Ins.Level.NextLevel();
            if (level != null)
            {
                // The Normal mode is requested from GetGameModeBase before GameInit, and the
                // callback passed to GameInit calls GameStart.
                GameModeBase.GetGameModeBase(GameMode.Normal);
                GameModeBase.Ins.GameInit(level, () => { GameModeBase.Ins.GameStart(); });
            }
            else
            {
                Debug.LogError("No next level");
            }
        }
        public void PreviousLevel()
        {
            LevelData level = GameModeBase.Ins.Level.PreviousLevel();
            if (level != null)
            {
                GameModeBase.GetGameModeBase(GameMode.Normal);
                GameModeBase.Ins.GameInit(level, () => { GameModeBase.Ins.GameStart(); });
            }
            else
            {
                Debug.LogError("No next level");
            }
        }

        public void ShowTip()
        {
            if (GameModeBase.Ins.Phase != GamePhase.Gaming)
                return;

            LevelData level = GameModeBase.Ins.Level;
            // The analytics mode label is the level's own mode in Normal games and the game mode
            // name otherwise.
            string mode = GameModeBase.Ins.Mode == GameMode.Normal?level.Mode.ToString(): GameModeBase.Ins.Mode.ToString();
            // With fewer than one coin a rewarded video is shown instead. On success the reward
            // coins are added and ShowTip calls itself, which takes the paid branch once
            // RewardVidoeAddCoin has raised the balance to at least one.
            if (Client.Ins.Coin < 1)
            {
                AnalysisManager.Instance.Event("RewardADData", "RewardADShow", "UIGame", 1);
                ADManager.Instance.ShowRewardedVideo((ret) =>
                {
                    if (ret)
                    {
                        AnalysisManager.Instance.Event("TipsOutputData", "Mode", mode,GameData.Ins.RewardVidoeAddCoin);
                        AnalysisManager.Instance.Event("TipsOutputData", "Level", level.Key, GameData.Ins.RewardVidoeAddCoin);
                        AnalysisManager.Instance.Event("TipsOutputData", "Size", level.Width + "x" + level.Height, GameData.Ins.RewardVidoeAddCoin);
                        AnalysisManager.Instance.Event("RewardADData", "RewardADSuccess", "UIGame", 1);

                        Client.Ins.Coin += GameData.Ins.RewardVidoeAddCoin;
                        ShowTip();
                    }
                });
                return;
            }

            SoundManager.Ins.PlayTips();
            // The coin is spent here, before the deferred tip runs.
            Client.Ins.Coin--;
            AnalysisManager.Instance.Event("TipsCostData", "Mode", mode, 1);
            AnalysisManager.Instance.Event("TipsCostData", "Level", level.Key, 1);
            AnalysisManager.Instance.Event("TipsCostData", "Size", level.Width + "x" + level.Height, 1);


            // The tip runs on the next frame, so the phase is checked again inside it.
            this.ExecuteNextFrame(() =>
            {
                if (GameModeBase.Ins.Phase != GamePhase.Gaming)
                    return;

                Dictionary<int, List<CellItem>> solution = Chessboard.Ins.Result;
                if (solution == null)
                    return;
                // Because of the break, only the first colour whose drawn path differs from the
                // solution is corrected, so one tip fixes one path.
                foreach (var pair in solution)
                {
                    int i = pair.Key;
                    List<CellItem> result = pair.Value;
                    List<CellItem> path = Chessboard.Ins.Paths[i];
                    if (!LinkCore.CheckPathSame(result, path))
                    {
                        // The wrong path is cleared and then rebuilt from the solution one cell at
                        // a time.
                        Chessboard.Ins.ClearPath(i);
                        for (int j = 0; j < result.Count; j++)
                        {
                            CellItem cell = result[j];
                            // A non-bridge solution cell that is currently passed through by
                            // another colour's path makes that path revert to the cell just before
                            // it. For example, if colour 2 runs A, B, C and the tip needs C,
                            // RevertPath receives colour 2 and B.
                            if (cell.Type == CellType.Path && cell.Status == CellStatus.Pass&&cell.ColorIndex != i&&!cell.IsBridge)
                            {
                                List<CellItem> otherPath = Chessboard.Ins.Paths[cell.ColorIndex];
                                int index = otherPath.IndexOf(cell);
                                CellItem previousCell = otherPath[index - 1];
                                Chessboard.Ins.RevertPath(cell.ColorIndex, previousCell);
                            }
                            Chessboard.Ins.AddPath(i, cell);
                        }
                        Chessboard.Ins.SetPathPassVisable(i, true);
                        Lineboard.Ins.RefreshLine();
                        break;
                    }
                }
                
                // The tip counts as one move even when every path already matched, and GameCheck
                // then evaluates the board.
                GameModeBase.Ins.MoveCount++;
                GameModeBase.Ins.GameCheck();
                    
            });
                               
        }
        public void ShowResult()
        {
            if (GameModeBase.Ins.Phase != GamePhase.Gaming)
                return;

            this.ExecuteNextFrame(() =>
            {
                if (GameModeBase.Ins.Phase != GamePhase.Gaming)
                    return;
                Dictionary<int, List<CellItem>> solution = Chessboard.Ins.Result;
                if (solution != null)
                {
                    // Unlike ShowTip, this rewrites every colour from the solution, costs nothing,
                    // and leaves MoveCount and GameCheck untouched.
                    Chessboard.Ins.ClearPath();
                    foreach (var pair in solution)
                    {
                        int i = pair.Key;
                        List<CellItem> result = pair.Value;
                        for (int j = 0; j < result.Count; j++)
                        {
                            CellItem cell = result[j];
                            Chessboard.Ins.AddPath(i, cell);
                        }
                        Chessboard.Ins.SetPathPassVisable(i, true);
                    }
                    Lineboard.Ins.RefreshLine();
                }

            });
        }

        public void Refresh()
        {
            if (GameModeBase.Ins.Phase != GamePhase.Gaming)
                return;
            Chessboard.Ins.ClearPath();
            Lineboard.Ins.RefreshLine();
            GameModeBase.Ins.MoveCount = 0;

            // Called directly so the move and flow texts match the cleared board and the zeroed
            // move count.
            RefreshGameStatus();
        }

        public void SwitchLight()
        {
            int curLight = Client.Ins.UISwitchLight;
            // Toggles between 0 and 1; any other stored value, such as 2, becomes 0.
            if (curLight == 0)
                curLight = 1;
            else
                curLight = 0;
            Client.Ins.UISwitchLight = curLight;

            UISwitch.OnSwitch("Light", curLight);
        }

        public void Start()
        {

        }
    }
}
