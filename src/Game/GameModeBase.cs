/*
 * Holds the single active game mode, created by GetGameModeBase as a component on the "Game"
 * object, and moves a level through the Init, Gaming, Pause and Complete phases. GameInit loads
 * the level into the chessboard and lineboard singletons and rebuilds the solution paths.
 * GameStart switches to Gaming, after which Update calls GameUpdate every frame. GameCheck is
 * meant to run after board changes: it counts connected paths, raises OnGameStatusChange, and
 * either finishes the level or flashes unfilled cells. The static events start as empty delegates,
 * so they can be invoked without a null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GameModeBase : MonoBehaviour
    {
        /// <summary>
        /// 游戏初始化完成事件
        /// </summary>
        public static Action<LevelData> OnGameInit = _ => { };
        /// <summary>
        /// 游戏状态变化事件，包含进度变化
        /// </summary>
        public static Action OnGameStatusChange = () => { };
        /// <summary>
        /// 游戏完成事件
        /// </summary>
        public static Action<bool> OnGameFinish = _ => { };
        /// <summary>
        /// 游戏逻辑实例
        /// </summary>
        protected static GameModeBase _ins;
        /// <summary>
        /// 当前游戏逻辑
        /// </summary>
        public static GameModeBase Ins
        {
            get { return _ins; }
        }
        public virtual void Awake()
        {
            // Each new mode component registers itself here as the current instance when Unity
            // wakes it.
            _ins = this;
        }
        /// <summary>
        /// 创建游戏逻辑实例
        /// </summary>
        /// <param name="mode">游戏模式</param>
        public static GameModeBase GetGameModeBase(GameMode mode)
        {
            // Only the previous mode component is destroyed, not its game object, so the "Game"
            // object is reused for the next mode.
            if (_ins != null)
            {
                Destroy(_ins);
            }
            var obj = GameObject.Find("Game") ?? new GameObject("Game");

            // Any mode other than TimeTrail, including unlisted values, gets the Normal logic.
            switch (mode)
            {
                case GameMode.Normal:
                    _ins = obj.AddComponent<GameModeNormal>();
                    break;
                case GameMode.TimeTrail:
                    _ins = obj.AddComponent<GameModeTimeTrail>();
                    break;
                default:
                    _ins = obj.AddComponent<GameModeNormal>();
                    break;
            }
            _ins.Mode = mode;

            return _ins;
        }
        /// <summary>
        /// 当前关卡的棋盘
        /// </summary>
        public Chessboard Chessboard
        {
            get { return Chessboard.Ins; }
        }
        /// <summary>
        /// 当前关卡的连线板
        /// </summary>
        public Lineboard Lineboard
        {
            get { return Lineboard.Ins; }
        }
        /// <summary>
        /// 该游戏逻辑的游戏过程
        /// </summary>
        public GamePhase Phase { get; set; }
        /// <summary>
        /// 游戏模式
        /// </summary>
        public GameMode Mode { get; set; }
        /// <summary>
        /// 关卡数据，配置信息
        /// </summary>
        public LevelData Level { get; set; }
        /// <summary>
        /// 完成的连线数量
        /// </summary>
        public int CompletePathCount { get; set; }
        /// <summary>
        /// 连线数量，有多少种颜色就是多少条线
        /// </summary>
        public int PathCount { get { return Level.Colors.Count; } }
        /// <summary>
        /// 当前关卡的移动步数
        /// </summary>
        public int MoveCount { get; set; }
        /// <summary>
        /// 关卡最好成绩步数
        /// </summary>
        public int BestMoveCount { get; set; }
        /// <summary>
        /// 游戏逻辑初始化，此时游戏还不能开始
        /// </summary>
        /// <param name="level">关卡数据</param>
        /// <param name="onDone">完成事件</param>
        public virtual void GameInit(LevelData level, Action onDone = null)
        {
            // Phase stays Init here, so GameCheck and GameUpdate do nothing until GameStart or a
            // subclass sets Gaming.
            Phase = GamePhase.Init;
            Level = level;
            CompletePathCount = 0;
            MoveCount = 0;
            BestMoveCount = Level.BestMoveCount;
            Chessboard.Ins.Init(level);
            Lineboard.Ins.Init(level);

            // Result is rebuilt for every level, so paths from a previous level never carry over.
            Chessboard.Ins.Result = new Dictionary<int, List<CellItem>>();
            if (Level.Result != null)
            {
                for (int i = 0; i < Level.Result.Count; i++)
                {
                    // Each entry is a flat list of x,y pairs for one solved path, so it must hold
                    // an even number of values; "0,0,0,1,1,1" yields cells (0,0), (0,1) and (1,1).
                    var values = Level.Result[i].Split(',');
                    int colorIndex = -1;
                    List<CellItem> result = null;
                    for (int j = 0; j < values.Length; j += 2)
                    {
                        var x = values[j].CastType<int>();
                        var y = values[j + 1].CastType<int>();

                        var cellItem = Chessboard.Ins.Items[x, y];
                        // The first cell of an entry decides the color key, and later cells are
                        // appended to that color's list whatever their own color.
                        if (j == 0)
                        {
                            colorIndex = cellItem.ColorIndex;
                            result = Chessboard.Ins.Result.GetOrAdd(colorIndex, new List<CellItem>());
                        }
                        result.Add(cellItem);
                    }
                }
            }
            
            // Listeners and onDone are deferred by 0.1 seconds through ExecuteDelay, after both
            // boards have been filled.
            this.ExecuteDelay(() => { OnGameInit(level); if (onDone != null) onDone(); },0.1f);
        }
        /// <summary>
        /// 游戏开始
        /// </summary>
        public virtual void GameStart()
        {
            Phase = GamePhase.Gaming;
        }
        /// <summary>
        /// 游戏逻辑更新
        /// </summary>
        public virtual void Update()
        {
            if (Phase == GamePhase.Gaming)
            {
                GameUpdate();
            }
        }
        /// <summary>
        /// 游戏逻辑更新
        /// </summary>
        public virtual void GameUpdate()
        {

        }
        /// <summary>
        /// 游戏状态检查，1.完成检查 2及时反馈连接状态
        /// </summary>
        public virtual void GameCheck()
        {
            // Checks are ignored outside Gaming, so moves made while paused or after completion
            // change no count and raise no event.
            if (Phase != GamePhase.Gaming)
            {
                return;
            }
            int completePathCount;
            bool isComplete = LinkCore.CheckComplete(Chessboard.Ins, out completePathCount);
            CompletePathCount = completePathCount;
            OnGameStatusChange();

            // Completion ends the level and hides both boards. Otherwise, when every color is
            // connected but the board is not complete, the cells no path passes through blink to
            // show what is still unfilled.
            if (isComplete)
            {
                GameComplete();
                Lineboard.Ins.Exit(null, null);
                Lineboard.Ins.RefreshLine();
                Chessboard.Ins.PlayHideAnima();
                Lineboard.Ins.PlayHideAnima();
            }
            else if (CompletePathCount == PathCount)
            {
                var items = LinkCore.GetNonPassedItems(Chessboard.Ins.Items, Chessboard.Ins.Paths);
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    var grid = Chessboard.Ins.Grids[item.X, item.Y];
                    grid.StartBlink();
                }
            }
        }
        /// <summary>
        /// 游戏暂停
        /// </summary>
        public virtual void GamePause()
        {
            Phase = GamePhase.Pause;
        }
        /// <summary>
        /// 游戏恢复
        /// </summary>
        public virtual void GameResume()
        {
            Phase = GamePhase.Gaming;
        }
        /// <summary>
        /// 游戏完成
        /// </summary>
        public virtual void GameComplete()
        {
            // This guard makes completion run once per level, even if GameCheck or a subclass
            // calls it again.
            if (Phase == GamePhase.Complete) return;
            Phase = GamePhase.Complete;
            if (Mode == GameMode.Normal)
            {
                // Only Normal mode records progress and best moves here.
                Level.PassLevel();
                if (MoveCount < Level.BestMoveCount)
                {
                    Level.BestMoveCount = MoveCount;
                }
                // A best play means the best move count equals the number of colors, e.g. 4 paths
                // finished in 4 moves.
                Level.BestPlay = Level.BestMoveCount == Level.Colors.Count;
            }
        }
    }
}
