/*
 * Handles the player's drawing on the board and shows the connecting lines. While the phase is
 * Gaming, pointer events on this object are forwarded with PassEvent typed for CellItem. Up and
 * Exit end a stroke by counting a move, playing sounds and calling GameCheck. RefreshLine rebuilds
 * the segments from Chessboard.Ins.Paths, reusing pooled LineItems slot by slot through _lineIndex
 * and SpawnLine and despawning any surplus. TouchTip follows the mouse while drawing and scales in
 * or out in Update.
 */
using System;
using System.Collections.Generic;
using Dorrimex;
using Dorrimex.Pool;
using Dorrimex.UI;
using Dorrimex.Util;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Dorrimex.CoreExtension;
using Math = System.Math;
using Debug = UnityEngine.Debug;

namespace Game
{
	public class Lineboard : MonoSingleton<Lineboard>
	{
		public Image      TouchTip;
		public GameObject LinePrefab;
		[NonSerialized]
		public List<LineItem> Lines;
		[NonSerialized]
		public Pool LinePool;
		UIEventListener _uiEvent;
		bool            _isShowTouchTip;
		public int Width
		{
			get { return Chessboard.Ins.Width; }
		}

		public int Height
		{
			get { return Chessboard.Ins.Height; }
		}

		public bool IsDraw
		{
			get; set;
		}

		public CellItem CurrentItem
		{
			get; set;
		}

		/// <summary>
		/// Null whenever CurrentColorIndex is -1, which Init and Exit set.
		/// </summary>
		public List<CellItem> CurrentPath
		{
			get { return CurrentColorIndex >= 0 ? Chessboard.Ins.Paths[CurrentColorIndex] : null; }
		}

		public CellItem StartItem
		{
			get; set;
		}

		public CellItem EndItem
		{
			get; set;
		}

		public int MoveCount
		{
			get; set;
		}

		public int CurrentColorIndex
		{
			get; set;
		}

		public bool IsBreak
		{
			get; set; // 记录是否划出过路径
		}

		/// <summary>
		/// Lets Exit avoid counting a second move for a stroke that the Up callback already
		/// counted.
		/// </summary>
		bool _isMoveCountAdd; // 是否添加过步数

		protected override void Awake()
		{
			base.Awake();
			Lines    = new List<LineItem>();
			//线池
			LinePool = PoolManager.Ins["Line"];
            _uiEvent = UIEventListener.Get(gameObject);
            _uiEvent.onDrag += Drag;
            _uiEvent.onUp   += Up;
            _uiEvent.onDown += Down;
            _uiEvent.onExit += Exit;
		}

		public void Update()
		{

			if(GameModeBase.Ins.Phase == GamePhase.Gaming)
			{
				TouchTip.gameObject.SetActive(true);
				// Scale moves toward 1 or 0 at 7 units per second, so a full show or hide takes
				// about 0.14 s.
				var cur = TouchTip.transform.localScale.x;
				if(_isShowTouchTip)
				{
					cur = Mathf.MoveTowards(cur, 1.0f, Time.deltaTime * 7);
				}
				else
				{
					cur = Mathf.MoveTowards(cur, 0f, Time.deltaTime * 7);
				}
				TouchTip.transform.SetLocalScale(cur);
			}
			else
			{
				TouchTip.gameObject.SetActive(false);
			}
        }

        public void LateUpdate()
        {
            // While the guide object is active, Guideboard places TouchTip itself, so the mouse is
            // not followed.
            if(IsDraw && !Guideboard.Ins.gameObject.activeSelf)
            {
                TouchTip.transform.position = UIController.Ins.UICamera.ScreenToWorldPoint(Input.mousePosition);
                TouchTip.transform.SetPositionZ(0);
            }
		}

		public void Init(LevelData level)
		{
			CurrentItem = null;
			StartItem = null;
			EndItem = null;
			CurrentColorIndex = -1;
			TouchTip.gameObject.SetActive(false);
			for(var i = 0; i < Lines.Count; i++)
			{
				var item = Lines[i];
				LinePool.Despawn(item.gameObject);
			}
			Lines.Clear();
			TouchTip.transform.SetLocalScale(0f);
		}

		public void ShowTouchTip(bool show)
		{
			_isShowTouchTip = show;
		}

		public void PlayHideAnima()
		{
			for(var i = 0; i < Lines.Count; i++)
			{
				var line = Lines[i];
				// Hides are staggered across half a second: with 4 lines the delays are 0, 0.125,
				// 0.25 and 0.375 s.
				var delay = (i * 0.5f) / Lines.Count;
				line.PlayHideAnima(delay);

			}
		}

		int _lineIndex;
		public void RefreshLine()
		{
			// 初始化线颜色
			var linkDict = Chessboard.Ins.Paths;
			for(var i = 0; i < Chessboard.Ins.ItemList.Count; i++)
			{
				var item = Chessboard.Ins.ItemList[i];
				if(item != null)
				{
					if(item.BridgeItem != null)
					{
						item.BridgeItem.Clear();
					}
				}
			}

			// Each SpawnLine call fills the slot at _lineIndex, so resetting it makes this pass
			// reuse existing lines from the first slot.
			_lineIndex = 0;
			foreach(var link in linkDict)
			{
				var       colorIndex = link.Key;
				var path  = link.Value;
				var isLink = path.Count >= 2;



				if(isLink)
				{
					var isCurLink = false;
					for(var i = 0; i < path.Count - 1; i ++)
					{
						var item      = path[i];
						var nextItem  = path[i + 1];
						
						// While another colour is being drawn, this path is walked from its start.
						// Pairs before the first cell it shares with the drawn path (bridges
						// excepted) are marked Pass and get lines. From that cell on, isCurLink
						// stays true, and later pairs are only recoloured and skipped, so no line
						// is spawned past the crossing.
						if(CurrentPath != null && colorIndex != CurrentColorIndex)
						{
							if(CurrentPath.Contains(nextItem) && !nextItem.IsBridge) 
							{
								item.SetColor(colorIndex, false, true);
								item.SetPassVisable(true, true);
								nextItem.SetColor(colorIndex, false, true);
								nextItem.SetPassVisable(true, true);
								isCurLink = true;
								continue;
							}
							else if(isCurLink)
							{
								item.SetColor(colorIndex, false, true);
								item.SetPassVisable(true, true);
								nextItem.SetColor(colorIndex, false, true);
								nextItem.SetPassVisable(true, true);
								continue;
							}
							else
							{
								item.SetStatus(CellStatus.Pass, true);
								item.SetColor(colorIndex, true, true);
								item.SetPassVisable(true, true);
								nextItem.SetStatus(CellStatus.Pass, true);
								nextItem.SetColor(colorIndex, true, true);
								nextItem.SetPassVisable(true, true);
							}
						}
						
						// When both cells have a CrossItem, two lines are spawned per pair. If the
						// cells are each other's CrossItem, each cell joins the other's
						// MirrorItem; otherwise cell joins cell and mirror joins mirror.
						var fromItem = item;
						var toItem   = nextItem;
						if(item.CrossItem != null && nextItem.CrossItem != null)
						{
							// 都是交叉线,但是在同个交叉格
							if(item.CrossItem == nextItem && nextItem.CrossItem == item)
							{
								fromItem = item;
								toItem = nextItem.MirrorItem;
								SpawnLine(fromItem, toItem, colorIndex);
								fromItem = item.MirrorItem;
								toItem = nextItem;
								SpawnLine(fromItem, toItem, colorIndex);
							}
							else
							{
								SpawnLine(fromItem, toItem, colorIndex);
								fromItem = item.MirrorItem;
								toItem = nextItem.MirrorItem;
								SpawnLine(fromItem, toItem, colorIndex);
							}
						}
						else
						{
							SpawnLine(fromItem, toItem, colorIndex);
						}
					}
				}
			}

			// Lines past the last used slot are removed from the end backward, e.g. with 10 lines
			// and 7 used, indices 9, 8 and 7.
			for(var i = Lines.Count - 1; i >= _lineIndex ; i--)
			{
				var item = Lines[i];
				Lines.Remove(item);
				LinePool.Despawn(item.Instance);
			}

        }

		public LineItem SpawnLine(CellItem item1, CellItem item2, int colorIndex)
		{
			// 生成
			LineItem line = null;
			// A new pooled line is created only when every existing slot is in use, and its size
			// is set once, from the cell size.
			if(_lineIndex > Lines.Count - 1)
			{
				var go = LinePool.Spawn(LinePrefab);
				line = go.GetComponent<LineItem>();
				line.Instance = go;
				line.transform.SetParent(transform);
				line.transform.Reset();

				var rectTransform = line.GetComponent<RectTransform>();
				var itemSize = Chessboard.Ins.ItemSize;
				if (Chessboard.Ins.Edge == EdgeType.Square)
				{
					rectTransform.SetWidth(itemSize * 1.25f);
					rectTransform.SetHeight(itemSize * 0.32f);
				}
				else if (Chessboard.Ins.Edge == EdgeType.Hexagon)
				{
					// For hexagons the base length is itemSize/2·√3; with itemSize 100 that is
					// about 86.6, giving a line of about 108.3 by 27.7.
					var size = itemSize / 2 * Mathf.Sqrt(3);
					rectTransform.SetWidth(size * 1.25f);
					rectTransform.SetHeight(size * 0.32f);
				}

				Lines.Add(line);
            }
			else
			{
				line = Lines[_lineIndex];
			}


			// 位置
			var pos1  = item1.transform.position;
			var pos2  = item2.transform.position;
			// The line sits at the midpoint of the two cell positions, rotated by
			// LinkCore.GetAngle.
			var pos   = (pos1 + pos2) / 2;
			var angle = LinkCore.GetAngle(pos1, pos2);
			line.transform.position = pos;
			line.transform.SetEulerAnglesZ(angle);

			// 颜色
			line.SetColor(colorIndex);
			// Entering a bridge cell colours the bridge's horizontal part when the two cells share
			// Y, and its vertical part when they share X.
			if(item2.IsBridge)
			{
				// 是凹桥
				if(item1.Y == item2.Y)
				{
					item2.BridgeItem.SetColorH(colorIndex);
				}

				if(item1.X == item2.X)
				{
					item2.BridgeItem.SetColorV(colorIndex);
				}
			}
			line.ResetAnima();
			line.transform.SetSiblingIndex(_lineIndex);
			_lineIndex ++;
			return line;
			
		}
		
		public void Down(GameObject go, PointerEventData data)
		{
			if(GameModeBase.Ins.Phase != GamePhase.Gaming)
			{
				return;
			}
			_uiEvent.PassEvent<IPointerDownHandler, CellItem>(data, ExecuteEvents.pointerDownHandler, true, (cell)=> { });
        }

		public void Up(GameObject go, PointerEventData data)
		{
			if(GameModeBase.Ins.Phase != GamePhase.Gaming)
			{
				return;
			}
			// Cleared before forwarding; the callback passed to PassEvent counts the move and sets
			// the flag, which Exit then reads.
			_isMoveCountAdd = false;
			_uiEvent.PassEvent<IPointerUpHandler, CellItem>(data, ExecuteEvents.pointerUpHandler, true, (cell)=>
			{
				GameModeBase.Ins.MoveCount ++;
				_isMoveCountAdd = true;
			});
			Exit(go, data);
		}

		public void Drag(GameObject go, PointerEventData data)
		{
			if(GameModeBase.Ins.Phase != GamePhase.Gaming)
			{
				return;
			}
			_uiEvent.PassEvent<IDragHandler, CellItem>(data, ExecuteEvents.dragHandler, true, (cell)=> { });
		}

		public void Exit(GameObject go, PointerEventData data)
		{
			// When a stroke ends, the last cell of the drawn path receives Up. If more than one
			// move happened and Up did not count it, one move is added here.
			if(IsDraw)
			{
				GameModeBase.Ins.GameCheck();
				if(CurrentPath != null && CurrentPath.Count > 0)
				{
					CurrentPath.Last().Up(go, data);
					Chessboard.Ins.SetPathPassVisable(Lineboard.Ins.CurrentColorIndex, true);
				}

				if(MoveCount > 1 && !_isMoveCountAdd)
				{
					GameModeBase.Ins.MoveCount ++;
				}
			}

			if(IsDraw)
			{
				var delay = 0f;
				// The flow sound needs EndItem's path linked after more than one move, and it then
				// delays the break sound by 0.2 s.
				if(LinkCore.CheckPathLinked(EndItem.Path) && MoveCount > 1)
				{
					SoundManager.Ins.PlayFlow(GameModeBase.Ins.CompletePathCount);
					delay += 0.2f;
				}

				// Since && binds tighter than ||, this plays the break sound either for a single
				// tap on a Node (start equals end, MoveCount 1) or whenever IsBreak is set.
				if(StartItem.Type == CellType.Node && StartItem == EndItem && MoveCount == 1 || IsBreak)
				{
					this.ExecuteDelay(()=> 
					{
						SoundManager.Ins.PlayBreak();
					}, delay);
				}
			}

			// Drawing state is reset on every call, even with no active stroke, and GameCheck runs
			// again with IsDraw now false.
			ShowTouchTip(false);
			CurrentItem     = null;
			CurrentColorIndex = -1;
			IsDraw        = false;
			GameModeBase.Ins.GameCheck();
		}
	}
}
