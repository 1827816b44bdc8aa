/*
 * Implements one board cell that the player drags lines through, and that also serves as a node
 * for an A* path search. Pointer events start, extend, cut back and end the line of the current
 * color, keeping shared state on Lineboard.Ins and the per-color cell lists in
 * Chessboard.Ins.Paths. When the pointer skips over cells, Link asks LinkCore.SearchLinkPath for a
 * route and replays Drag on each cell along it. A cell flagged IsMirror forwards every pointer
 * event to its MirrorItem. Setters on the main cell copy type, color, status and pass visibility
 * to its mirror.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex;
using Dorrimex.Anim;
using Dorrimex.Sound;
using Dorrimex.UI;
using Dorrimex.UI.Tween;
using Dorrimex.Inspector;
using Dorrimex.Extension;
using Dorrimex.Maths;
using Dorrimex.Util;
using Object = UnityEngine.Object;

namespace Game
{
    public class CellItem : MonoBehaviour, IAStartItem
    {
        public Image Pass;
        public Image Item;
        public Image Face;
        public Image Mask;

        [NonSerialized]
        public List<TweenBase> ShowAnima;
        [NonSerialized]
        public List<TweenBase> HideAnima;

        private UIEventListener _uiEvent;
        private bool _isInitFace = false;
        /// <summary>
        /// Built on the first GetNeighbors call and reused afterwards, except on a bridge entered
        /// from a known previous cell.
        /// </summary>
        private List<IAStartItem> _neighbors;

        public EdgeType Edge { get; set; }
        public CellType Type { get; set; }
        public CellStatus Status { get; set; }

        public bool IsCross { get; set; }
        public int CrossValue { get { return AttachValue[0]; } }

        public bool IsWall { get; set; }
        public List<int> WallValue { get; set; }

        public bool IsBridge { get; set; }
        public int BridgeValue { get { return AttachValue[1]; } }

        /// <summary>
        /// Index 0 backs CrossValue and index 1 backs BridgeValue, so the array needs at least two
        /// entries before either value is read.
        /// </summary>
        public int[] AttachValue { get; set; }
        public int ColorIndex { get; private set; }

        public bool IsMirror { get; set; }
        public CellItem MirrorItem { get; set; }

        public CellItem CrossItem { get; set; }
        public BridgeItem BridgeItem { get; set; }
        /// <summary>
        /// Looked up in Chessboard.Ins.Paths by this cell's ColorIndex on every read, so after a
        /// color change it returns the other color's list.
        /// </summary>
        public List<CellItem> Path { get { return Chessboard.Ins.Paths[ColorIndex]; } }

        public int X { get; set; }
        public int Y { get; set; }
        /// <summary>
        /// Routes drag, up, down and exit pointer events to the handlers below and takes the edge
        /// shape from the board.
        /// </summary>
        public void Awake()
        {
            _uiEvent = UIEventListener.Get(gameObject);
            _uiEvent.onDrag += Drag;
            _uiEvent.onUp += Up;
            _uiEvent.onDown += Down;
            _uiEvent.onExit += Exit;
            Edge = Chessboard.Ins.Edge;
            // Tweens tagged "Show" and "Hide" on this object or its children become the two
            // animation sets used by PlayShowAnima and PlayHideAnima.
            ShowAnima = GetComponentsInChildren<TweenBase>().Find(tween => tween.Tag == "Show");
            HideAnima = GetComponentsInChildren<TweenBase>().Find(tween => tween.Tag == "Hide");
        }

        public void PlayShowAnima(float delayTime = 0)
        {
            for (int i = 0; i < ShowAnima.Count; i++)
            {
                TweenBase tween = ShowAnima[i];
                tween.SetStart();
                tween.StartDelay = delayTime;
                tween.Restart();
            }

            // Only a non-mirror cell forwards to its partner, so if the two cells point at each
            // other the call stops after one hop.
            if (MirrorItem != null && !IsMirror)
            {
                MirrorItem.PlayShowAnima(delayTime);
            }
        }

        public void PlayHideAnima(float delayTime = 0)
        {
            for (int i = 0; i < HideAnima.Count; i++)
            {
                TweenBase tween = HideAnima[i];
                tween.SetStart();
                tween.StartDelay = delayTime;
                tween.Restart();
            }

            if (MirrorItem != null && !IsMirror)
            {
                MirrorItem.PlayHideAnima(delayTime);
            }
        }

        public void SetType(CellType type, bool setMirror = true)
        {
            // The forwarded call passes false, so the mirror does not send the change back.
            if (MirrorItem != null && setMirror)
            {
                MirrorItem.SetType(type, false);
            }
            Type = type;
            Pass.gameObject.SetActive(false);
            // Item and Face are visible only for a Node, and the pass overlay starts hidden
            // whatever the type.
            Item.gameObject.SetActive(Type == CellType.Node);
            Face.gameObject.SetActive(Type == CellType.Node);
        }

        public void SetAttach()
        {
        }

        /// <summary>
        /// Only a mirror cell that has a Mask shows it. The mask is turned to face the board edge
        /// the cell sits on.
        /// </summary>
        public void SetMask()
        {
            if (Mask != null && IsMirror)
            {
                Mask.gameObject.SetActive(true);
                // Each check sets the same Z angle, so later checks win: a cell at X 0 and Y 0
                // ends at 90 degrees, not 180.
                if (X == 0)
                {
                    Mask.transform.SetEulerAnglesZ(180);
                }
                if (Y == Chessboard.Ins.Height - 1)
                {
                    Mask.transform.SetEulerAnglesZ(270);
                }
                if (Y == 0)
                {
                    Mask.transform.SetEulerAnglesZ(90);
                }
                // After one frame the mask is moved under the board's MaskTrans at scale 1, and
                // its world position is restored so it stays where it appeared.
                this.ExecuteNextFrame(() =>
                {
                    var originPos = Mask.transform.position;
                    Mask.transform.SetParent(Chessboard.Ins.MaskTrans);
                    Mask.transform.SetLocalScale(1);
                    Mask.transform.position = originPos;
                });
            }
        }

        /// <summary>
        /// With changeColorIndex false, the images are retinted but the cell keeps its ColorIndex
        /// and therefore its Path.
        /// </summary>
        public void SetColor(int colorIndex, bool changeColorIndex = true, bool setMirror = true)
        {
            if (MirrorItem != null && setMirror)
            {
                MirrorItem.SetColor(colorIndex, changeColorIndex, false);
            }
            if (changeColorIndex)
            {
                ColorIndex = colorIndex;
            }
            // A colorIndex of 0 or less leaves every image as it was.
            if (colorIndex > 0)
            {
                Item.color = GameData.Ins.Colors[colorIndex];
                // The pass overlay uses the line color at 20 percent alpha, and a bridge's pass
                // image takes the same tint.
                Pass.color = GameData.Ins.Colors[colorIndex].SetA(0.2F);
                if (BridgeItem != null)
                {
                    BridgeItem.Pass.color = Pass.color;
                }
                // The face sprite is chosen once per cell. Later color changes retint Item but
                // keep the first face.
                if (Type == CellType.Node && !_isInitFace)
                {
                    // Square boards use Faces4 and hexagon boards use Faces6. A null entry hides
                    // the face. After one frame the face is moved under FaceTrans at the same
                    // world position.
                    Sprite face = Edge == EdgeType.Square ? GameData.Ins.Faces4[colorIndex] : GameData.Ins.Faces6[colorIndex];
                    Face.gameObject.SetActive(face != null);
                    Face.sprite = face;
                    this.ExecuteNextFrame(() =>
                    {
                        var originPos = Face.transform.position;
                        Face.transform.SetParent(Chessboard.Ins.FaceTrans);
                        Face.transform.position = originPos;
                    });
                    _isInitFace = true;
                }
            }
           
        }

        public void SetStatus(CellStatus status, bool setMirror = true)
        {
            if (MirrorItem != null && setMirror)
            {
                MirrorItem.SetStatus(status, false);
            }
            Status = status;
        }

        /// <summary>
        /// Also shows or hides the pass image of an attached bridge.
        /// </summary>
        public void SetPassVisable(bool visable, bool setMirror = true)
        {
            if (MirrorItem != null && setMirror)
            {
                MirrorItem.SetPassVisable(visable, false);
            }
            Pass.gameObject.SetActive(visable);
            if (BridgeItem != null)
            {
                BridgeItem.Pass.gameObject.SetActive(visable);
            }
        }
        #region Drag
        #region Down
        /*  click */
        public void Down(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // A mirror cell hands the press to its partner, so the line is always drawn on the
            // main cell.
            if (IsMirror)
            {
                MirrorItem.Down(go, data);
                return;
            }
            // Drawing starts only from a node or from a cell already on a line. The current color
            // comes from this cell, and that color's pass overlays are hidden.
            if (Type == CellType.Node || Status == CellStatus.Pass)
            {
                Lineboard.Ins.ShowTouchTip(true);
                Lineboard.Ins.TouchTip.color = Pass.color;
                Lineboard.Ins.IsDraw = true;
                Lineboard.Ins.CurrentColorIndex = ColorIndex;
                Lineboard.Ins.StartItem = this;
                Lineboard.Ins.IsBreak = false;
                Chessboard.Ins.SetPathPassVisable(Lineboard.Ins.CurrentColorIndex, false);
            }
            // The count is reset on every press, and the immediate Drag call processes the pressed
            // cell, usually bringing the count to 1.
            Lineboard.Ins.MoveCount = 0;
            Drag(go, data);

        }
        #endregion

        /* 手指按住划动 */
        #region Drag
        public void Drag(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (IsMirror)
            {
                MirrorItem.Drag(go, data);
                return;
            }
            // Nothing happens unless a press on a node or pass cell has started drawing.
            if (!Lineboard.Ins.IsDraw)
            {
                return;
            }
            //在不同的格子移動算一次
            if (Lineboard.Ins.CurrentItem != this)
            {
                // Moving within the same cell does not count. Example: press on node A (count 1),
                // drag to B (2), then back to A (3).
                Lineboard.Ins.CurrentItem = this;
                Lineboard.Ins.MoveCount++;
            }

            switch (Type)
            {
                case CellType.Node:
                    // Nodes of other colors are ignored here.
                    if (ColorIndex == Lineboard.Ins.CurrentColorIndex)
                    {
                        if (Status == CellStatus.Normal)
                        {
                            //如果這個節點的路徑沒有東西 加入路徑
                            if (Path.Count == 0)
                            {
                                Chessboard.Ins.AddPath(Lineboard.Ins.CurrentColorIndex, this);
                            }
                            else
                            {
                                //如果不是第一次拉線 且節點為起點 且移動到節點上方在
                                if (Path.First() == this
                                    || Lineboard.Ins.StartItem == this)
                                {
                                    // A count of 0 or 1 means the press landed on this start node,
                                    // so the color's path is cleared and restarted from it. A
                                    // later return to the node links the line back onto it
                                    // instead.
                                    if (Lineboard.Ins.MoveCount <= 1)
                                    {
                                        Chessboard.Ins.ClearPath(Lineboard.Ins.CurrentColorIndex);
                                        Chessboard.Ins.AddPath(Lineboard.Ins.CurrentColorIndex, this);
                                    }
                                    else
                                    {
                                        // Reaching this node after moving away links from the
                                        // current line's last cell.
                                        CellItem lastItem = Lineboard.Ins.CurrentPath.Last();
                                        Link(lastItem, this, Lineboard.Ins.CurrentColorIndex);
                                        return;
                                    }
                                }
                                else
                                {
                                    CellItem lastItem = Lineboard.Ins.CurrentPath.Last();
                                    Link(lastItem, this, Lineboard.Ins.CurrentColorIndex);
                                    return;
                                }
                            }
                        }

                        // Touching a node already on the current line cuts the line back to it.
                        if (Status == CellStatus.Pass && Lineboard.Ins.CurrentPath.Contains(this))
                        {
                            Chessboard.Ins.RevertPath(ColorIndex, this);
                        }
                    }
                    break;
                case CellType.Path:
                    // When the current line is already linked and this cell is new to it, a new
                    // line starts from the old last cell, which becomes the start item, and
                    // extends to this cell.
                    if (LinkCore.CheckPathLinked(Lineboard.Ins.CurrentPath) && !Lineboard.Ins.CurrentPath.Contains(this))
                    {
                        CellItem lastItem = Lineboard.Ins.CurrentPath.Last();
                        Chessboard.Ins.ClearPath(Lineboard.Ins.CurrentColorIndex);
                        Chessboard.Ins.AddPath(Lineboard.Ins.CurrentColorIndex, lastItem);
                        Lineboard.Ins.StartItem = lastItem;
                        Link(lastItem, this, Lineboard.Ins.CurrentColorIndex);
                    }
                    else if (Status == CellStatus.Normal && !Lineboard.Ins.CurrentPath.Contains(this))
                    {
                        Link(Lineboard.Ins.CurrentPath.Last(), this, Lineboard.Ins.CurrentColorIndex);
                    }
                    else if (Status == CellStatus.Pass)
                    {
                        // Dragging back over the current line cuts it back to this cell.
                        if (Lineboard.Ins.CurrentPath.Contains(this))
                        {
                            Chessboard.Ins.RevertPath(Lineboard.Ins.CurrentColorIndex, this);
                        }
                        else
                        {
                            // A cell on another color's line is crossed only when that line holds
                            // more than one cell.
                            List<CellItem> targetPath = Chessboard.Ins.Paths[ColorIndex];
                            if (targetPath.Count > 1)
                            {
                                Link(Lineboard.Ins.CurrentPath.Last(), this, Lineboard.Ins.CurrentColorIndex);
                            }

                        }
                    }
                    break;
            }

        }
        #endregion

        #region Up
        /// <summary>
        /// On release, every cell of the current line is checked against all other colors' lines.
        /// Any other line holding one of these cells, bridges excepted, is cut back to the cell
        /// before it.
        /// </summary>
        public void Up(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (IsMirror)
            {
                MirrorItem.Up(go, data);
                return;
            }
            var currentPath = Lineboard.Ins.CurrentPath;
            if (currentPath != null)
            {
                bool isRevert = false;
                // IsBreak records that a line cut this way was linked before the cut.
                for (int i = 0; i < currentPath.Count; i++)
                {
                    var node = currentPath[i];
                    foreach (var item in Chessboard.Ins.Paths)
                    {
                        if (item.Key != Lineboard.Ins.CurrentColorIndex)
                        {
                            var path = item.Value;
                            if (path.Contains(node) && !node.IsBridge)
                            {
                                if (LinkCore.CheckPathLinked(path))
                                {
                                    Lineboard.Ins.IsBreak = true;
                                }
                                isRevert = true;
                                int index = path.IndexOf(node);
                                // The other line is cut back to the cell just before the shared
                                // one, so the shared cell goes to the current line.
                                var targetItem = path[index - 1];
                                Chessboard.Ins.RevertPath(item.Key, targetItem);

                            }
                        }
                    }
                }
                // After any cut, every cell of the current line is set back to Pass and the
                // current color, so shared cells show the line that kept them.
                if (isRevert)
                {
                    for (int j = 0; j < currentPath.Count; j++)
                    {
                        var cellItem = currentPath[j];
                        cellItem.SetStatus(CellStatus.Pass);
                        cellItem.SetColor(Lineboard.Ins.CurrentColorIndex);
                    }
                }

            }

            // A release on a node or pass cell while drawing becomes the line's end item.
            if (Lineboard.Ins.IsDraw)
            {
                if (Type == CellType.Node || Status == CellStatus.Pass)
                {
                    Lineboard.Ins.EndItem = this;
                }
                
            }
        }
        #endregion

        #region Exit
        /// <summary>
        /// Leaving a node or pass cell while drawing also records it as the end item, so the last
        /// such cell the pointer was over becomes the end.
        /// </summary>
        public void Exit(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (IsMirror)
            {
                MirrorItem.Exit(go, data);
                return;
            }

            if (Lineboard.Ins.IsDraw)
            {
                if (Type == CellType.Node || Status == CellStatus.Pass)
                {
                    Lineboard.Ins.EndItem = this;
                }
                
            }
        }
        #endregion
        #endregion

        #region Link
        /// <summary>
        /// Adjacent cells are appended to the line directly. For cells further apart, a search
        /// result is replayed one cell at a time.
        /// </summary>
        public void Link(CellItem startItem, CellItem endItem, int colorIndex)
        {
            if (endItem == startItem)
            {
                return;
            }
            if (LinkCore.IsNeighbor(endItem, startItem))
            {
                // A line must pass straight through a bridge. Example: previous (2,3), bridge
                // (3,3): end (4,3) shares Y and is allowed, while end (3,4) shares neither X nor Y
                // and is refused.
                if (startItem.IsBridge)
                {
                    var path = Lineboard.Ins.CurrentPath;
                    if (path.Count >= 2)
                    {
                        var previousItem = path[path.Count - 2];
                        if (previousItem.X != endItem.X && previousItem.Y != endItem.Y)
                        {
                            return;
                        }
                    }
                }

                // A wall between the two cells blocks the step.
                if (!LinkCore.CheckWall(endItem, startItem))
                {
                    Chessboard.Ins.AddPath(colorIndex, endItem);
                }
            }
            else
            {
                //塞選最短路徑
                var list = LinkCore.SearchLinkPath(startItem, endItem);
                // A null result means no route, and the line stays as it is.
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        var path = list[i];
                        // Each cell runs Drag as if the pointer had entered it, so every step goes
                        // through the same rules and reaches Link as an adjacent move.
                        path.Drag(null, null);
                    }
                }
            }
        }
        #endregion

        #region AStart

        #region IPathItem3D

        #region G_H_F

        /// <summary>
        /// F is the A* score, the sum of G and H, as computed by CalcF.
        /// </summary>
        public int F { get; set; }
        public int G { get; set; }
        public int H { get; set; }
        public int PassCount { get; set; }
        /// <summary>
        /// A bridge can be passed twice, once per crossing line. Other cells can be passed once,
        /// and assignments are ignored.
        /// </summary>
        public int PassLimit { get { return IsBridge ? 2 : 1; } set { } }
        /// <summary>
        /// G is the Manhattan distance from the start cell plus the parent's G. Example: at (3,1)
        /// with start (1,1) and parent G 1, G is 2 + 1 = 3. start must be a CellItem.
        /// </summary>
        public int CalcG(IAStartItem start)
        {
            var startItem = start as CellItem;
            var thisG = Math.Abs(X - startItem.X)
                        + Math.Abs(Y - startItem.Y);
            var parentG = Parent != null ? Parent.G : 0;

            return thisG + parentG;
        }
        public int CalcH(IAStartItem end)
        {
            var endItem = end as CellItem;

            // H is the Manhattan distance to the end cell, so (1,1) to (4,3) gives 3 + 2 = 5.
            return Math.Abs(X - endItem.X) + Math.Abs(Y - endItem.Y);
        }
        public int CalcF()
        {
            return G + H;
        }

        #endregion

        /// <summary>
        /// Empty and Block cells stop the search, and path cells let it through. A node is passable
        /// only if it has the color being drawn, so the route can end on the line's own node but
        /// never cross another color's node.
        /// </summary>
        public AStarItemType GetAStarItemType()
        {
            switch (Type)
            {
                //忽略
                case CellType.None:
                    return AStarItemType.NotPass;
                //可以通過
                case CellType.Path:
                    return AStarItemType.Pass;
                //忽略
                case CellType.Block:
                    return AStarItemType.NotPass;
                //起始點和死結點都為都要走的
                case CellType.Node:
                    if (ColorIndex != Lineboard.Ins.CurrentColorIndex)
                    {
                        return AStarItemType.NotPass;
                    }
                    else
                    {
                        return AStarItemType.Pass;
                    }
                default:
                    return AStarItemType.Pass;
            }
        }

        public IAStartItem Parent { get; set; }

        /// <summary>
        /// Returns the cells a search may step to from this one: orthogonal cells on a square
        /// board, six cells on a hexagon board, filtered by type and walls, plus any cross link.
        /// </summary>
        public IList<IAStartItem> GetNeighbors(IAStartItem previous)
        {
            // With no previous cell given, the second-to-last cell of the current line is used, so
            // a bridge still knows its entry direction.
            if (previous == null && ColorIndex > 0 && Lineboard.Ins.CurrentPath != null && Lineboard.Ins.CurrentPath.Count >= 2)
            {
                previous = Lineboard.Ins.CurrentPath[Lineboard.Ins.CurrentPath.Count - 2];
            }

            // A bridge's neighbors depend on where the line came from, so its list is rebuilt
            // rather than reused.
            if (IsBridge && previous != null)
            {
                _neighbors = null;
            }

            if (_neighbors == null)
            {
                _neighbors = new List<IAStartItem>();
                var items = Chessboard.Ins.Items;
                //计算所有相连且连通的item
                if (Edge == EdgeType.Square)
                {
                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            int targetX = X + i;
                            int targetY = Y + j;
                            if (i == 0 && j == 0) continue;
                            if (targetX >= items.GetLength(0) || targetX < 0) continue;
                            if (targetY >= items.GetLength(1) || targetY < 0) continue;
                            // Only the four orthogonal offsets count, so diagonal cells are never
                            // neighbors on a square board.
                            if (Mathf.Abs(i) + Mathf.Abs(j) == 1)
                            {
                                var target = items[targetX, targetY];
                                if (target.Type == CellType.None) continue;
                                if (LinkCore.CheckWall(target, this)) { continue; }
                                _neighbors.Add(target);
                            }
                        }
                    }
                }
                else if (Edge == EdgeType.Hexagon)
                {
                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            int targetX = X + i;
                            int targetY = Y + j;
                            if (i == 0 && j == 0) continue;
                            if (targetX >= items.GetLength(0) || targetX < 0) continue;
                            // On odd target columns the row limit is one lower, so those columns
                            // hold one cell fewer.
                            if (targetY >= items.GetLength(1) - targetX % 2 || targetY < 0) continue;

                            //計算上下左右相連九宮格
                            /*
                             *   ____
                             *  /    \ 
                             *  \____/ 
                             *  /    \
                             * \____/
                            */
                            if (X % 2 == 0)
                            {
                                // Of the diagonal offsets, even columns keep the rows above and
                                // odd columns keep the rows below. Example: X 2, Y 3 keeps (1,2),
                                // (1,3), (3,2), (3,3), (2,2) and (2,4).
                                if ((targetX < X && targetY > Y) || (targetX > X && targetY > Y)) continue;
                            }
                            else
                            {
                                if ((targetX < X && targetY < Y) || (targetX > X && targetY < Y)) continue;
                            }

                            var target = items[targetX, targetY];
                            // Empty slots of the grid are skipped.
                            if (target != null)
                            {
                                if (target.Type == CellType.None) continue;
                                if (LinkCore.CheckWall(target, this)) { continue; }
                                _neighbors.Add(target);
                            }
                        }
                    }
                }

                // Neighbors sharing neither X nor Y with the entry cell are dropped, so the line
                // leaves the bridge on its entry axis. The loop runs backwards so removals do not
                // shift the unvisited indices.
                if (IsBridge && previous != null)
                {
                    var cur = previous as CellItem;
                    for (int i = _neighbors.Count - 1; i >= 0; i--)
                    {
                        var target = _neighbors[i] as CellItem;
                        if (cur.X != target.X && cur.Y != target.Y)
                        {
                            _neighbors.Remove(_neighbors[i]);
                        }
                    }
                }

                //计算十字相连的网格
                if (CrossItem != null)
                {
                    // The cross link is added without any position or wall check, so it joins two
                    // cells that need not be adjacent.
                    _neighbors.Add(CrossItem);
                }
            }
            return _neighbors;
        }

        #endregion
        #endregion
    }
}
