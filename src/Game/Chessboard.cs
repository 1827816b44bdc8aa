/*
 * Builds and tracks the board for one level. Init destroys what the previous level built and sizes
 * cells to fit BoardSize. It spawns a cell at every position and a grid under every cell that is
 * not a hole, then applies the level's walls, warps (with their mirror cells) and bridges. Paths
 * records the cells each colour's line holds. Every change to a line ends with Lineboard
 * redrawing, and Release decides what a cell shows once a line lets go of it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The board of the current level: fresh cells and grids for each level, laid out in the
    /// board's area, and the line of each colour. Lines are redrawn whenever a line changes.
    /// </summary>
    public class Chessboard : MonoSingleton<Chessboard>
    {
        public GameObject CellPrefab;
        public GameObject GridPrefab;
        public GameObject BridgePrefab;
        public Transform GridTrans;
        public Transform CellTrans;
        public Transform BridgeTrans;
        public Transform MaskTrans;
        public Transform FaceTrans;
        public Vector2 BoardSize = new Vector2(640, 640);

        public EdgeType Edge { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public float ItemSize { get; private set; }

        public CellItem[,] Items { get; private set; }
        public GridItem[,] Grids { get; private set; }
        public List<CellItem> ItemList { get; private set; }

        /// <summary>
        /// The cells of each colour's line, in drawing order.
        /// </summary>
        public Dictionary<int, List<CellItem>> Paths { get; private set; }

        /// <summary>
        /// The solution's line for each colour.
        /// </summary>
        public Dictionary<int, List<CellItem>> Result { get; set; }

        /// <summary>
        /// Every object Spawn creates, mirror cells included. Mirror cells are not in Items or
        /// ItemList, so this list is the only way Init finds them to destroy before building the
        /// next level.
        /// </summary>
        private readonly List<GameObject> _built = new List<GameObject>();

        public void Init(LevelData level)
        {
            foreach (var go in _built)
            {
                Destroy(go);
            }
            _built.Clear();
            MaskTrans.ClearChild();
            FaceTrans.ClearChild();

            Edge = level.Edge;
            Width = level.Width;
            Height = level.Height;
            // Warps need a spare cell on each side for their mirror cells, so the fit counts two
            // more columns, and on square boards two more rows.
            int extra = level.Warps.Count > 0 ? 2 : 0;
            if (Edge == EdgeType.Hexagon)
            {
                // Hexagon columns overlap by a quarter, so Width columns span 0.75*(Width-1)+1
                // cells, and rows are sqrt(3)/2 of a cell tall. Example: 5x5 without warps in
                // 640x640 gives min(640/4, 640/4.33), about 147.8.
                ItemSize = Mathf.Min(BoardSize.x / (0.75f * (Width - 1 + extra) + 1), BoardSize.y / (Height * Mathf.Sqrt(3) / 2));
            }
            else
            {
                ItemSize = Mathf.Min(BoardSize.x / (Width + extra), BoardSize.y / (Height + extra));
            }

            // On hexagon boards the last row of each odd column stays null, so code reading Items
            // must skip nulls.
            Items = new CellItem[Width, Height];
            Grids = new GridItem[Width, Height];
            ItemList = new List<CellItem>();
            Paths = new Dictionary<int, List<CellItem>>();
            // One empty line per colour index. The line methods index Paths by colour and need the
            // key present.
            foreach (var color in level.Colors)
            {
                Paths[color] = new List<CellItem>();
            }

            for (int x = 0; x < Width; x++)
            {
                // Odd columns of a hexagon board are one cell shorter.
                var height = Edge == EdgeType.Hexagon ? Height - x % 2 : Height;
                for (int y = 0; y < height; y++)
                {
                    var type = level.GetCellType(x, y);
                    // Holes get no grid but still get a cell, so Items has an entry at every
                    // position built.
                    if (type != CellType.None)
                    {
                        var grid = Spawn(GridPrefab, GridTrans, x, y).GetComponent<GridItem>();
                        Grids[x, y] = grid;
                    }
                    var cell = SpawnCell(x, y);
                    cell.SetType(type);
                    if (type == CellType.Node)
                    {
                        cell.SetColor(level.GetColorIndex(x, y));
                    }
                    Items[x, y] = cell;
                    ItemList.Add(cell);
                }
            }

            foreach (var wall in level.Walls)
            {
                var v = Values(wall);
                var cell = Items[v[0], v[1]];
                cell.IsWall = true;
                cell.WallValue.Add(v[2]);
            }

            // Both ends of warp i share AttachValue[0] = i + 1, so 0 means no warp.
            for (int i = 0; i < level.Warps.Count; i++)
            {
                var v = Values(level.Warps[i]);
                var a = Items[v[0], v[1]];
                var b = Items[v[2], v[3]];
                a.IsCross = b.IsCross = true;
                a.CrossItem = b;
                b.CrossItem = a;
                a.AttachValue[0] = b.AttachValue[0] = i + 1;
                SpawnMirror(a, b);
                SpawnMirror(b, a);
            }

            foreach (var bridge in level.Bridges)
            {
                var v = Values(bridge);
                var cell = Items[v[0], v[1]];
                cell.IsBridge = true;
                cell.AttachValue[1] = 1;
                var item = Spawn(BridgePrefab, BridgeTrans, v[0], v[1]).GetComponent<BridgeItem>();
                item.Clear();
                cell.BridgeItem = item;
            }

            for (int i = 0; i < ItemList.Count; i++)
            {
                // Delays rise with list order from 0 to just under 0.3, so cells appear one after
                // another.
                ItemList[i].PlayShowAnima(i * 0.3f / ItemList.Count);
            }
        }

        private static int[] Values(string text)
        {
            var parts = text.Split(',');
            var values = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                values[i] = parts[i].CastType<int>();
            }
            return values;
        }

        /// <summary>
        /// Where a cell stands on the board; x and y may lie past the edge (mirror cells).
        /// </summary>
        private Vector3 GetLocalPosition(float x, float y)
        {
            // Centres the board on the origin with y = 0 at the top. Mathf.Abs makes x = -1 count
            // as odd, so a mirror column left of the board is shifted half a row like other odd
            // columns.
            if (Edge == EdgeType.Hexagon)
            {
                var row = ItemSize * Mathf.Sqrt(3) / 2;
                var offset = Mathf.Abs(x % 2) == 1 ? 0.5f : 0;
                return new Vector3((x - (Width - 1) / 2f) * ItemSize * 0.75f, ((Height - 1) / 2f - y - offset) * row, 0);
            }
            return new Vector3((x - (Width - 1) / 2f) * ItemSize, ((Height - 1) / 2f - y) * ItemSize, 0);
        }

        private GameObject Spawn(GameObject prefab, Transform parent, float x, float y)
        {
            var go = Instantiate(prefab, parent);
            go.transform.localPosition = GetLocalPosition(x, y);
            // The prefabs must carry a RectTransform, or this cast throws.
            var rect = (RectTransform)go.transform;
            rect.sizeDelta = new Vector2(ItemSize, Edge == EdgeType.Hexagon ? ItemSize * Mathf.Sqrt(3) / 2 : ItemSize);
            _built.Add(go);
            return go;
        }

        private CellItem SpawnCell(float x, float y)
        {
            var cell = Spawn(CellPrefab, CellTrans, x, y).GetComponent<CellItem>();
            // Each cell gets its own AttachValue and WallValue here, before Init's wall, warp and
            // bridge passes write into them.
            cell.X = Mathf.RoundToInt(x);
            cell.Y = Mathf.RoundToInt(y);
            cell.AttachValue = new int[2];
            cell.WallValue = new List<int>();
            return cell;
        }

        /// <summary>
        /// The copy of item drawn one cell past the edge where its warp partner stands, so a line
        /// leaving through the partner shows coming in on the other side.
        /// </summary>
        private void SpawnMirror(CellItem item, CellItem partner)
        {
            // Ends facing each other across the left and right edges put the mirror one column
            // past the partner; otherwise it goes below a bottom-row partner, or above any other.
            // Example: warp "0,2,4,2" on width 5 puts (0,2)'s mirror at (5,2) and (4,2)'s at
            // (-1,2).
            float dx = partner.X == Width - 1 && item.X == 0 ? 1 : partner.X == 0 && item.X == Width - 1 ? -1 : 0;
            float dy = dx != 0 ? 0 : partner.Y == Height - 1 ? 1 : -1;
            var mirror = SpawnCell(partner.X + dx, partner.Y + dy);
            // The mirror then takes item's coordinates, so it reports the same cell as item.
            mirror.X = item.X;
            mirror.Y = item.Y;
            mirror.IsMirror = true;
            mirror.MirrorItem = item;
            item.MirrorItem = mirror;
            mirror.SetType(item.Type, false);
            if (item.Type == CellType.Node)
            {
                mirror.SetColor(item.ColorIndex, true, false);
            }
            mirror.SetMask();
        }

        public void AddPath(int colorIndex, CellItem item)
        {
            Paths[colorIndex].Add(item);
            item.SetStatus(CellStatus.Pass);
            item.SetColor(colorIndex);
            Lineboard.Ins.RefreshLine();
        }

        public void ClearPath()
        {
            foreach (var colorIndex in new List<int>(Paths.Keys))
            {
                ClearPath(colorIndex);
            }
            GameModeBase.Ins.CompletePathCount = 0;
        }

        public void ClearPath(int colorIndex)
        {
            var path = Paths[colorIndex];
            // The line is emptied before its cells are released, so Release no longer finds them
            // in it. A cell keeps a colour only if another line still holds it.
            var removed = path.ToArray();
            path.Clear();
            foreach (var cell in removed)
            {
                Release(cell);
            }
            Lineboard.Ins.RefreshLine();
        }

        /// <summary>
        /// Cuts the colour's line back so that item is its last cell.
        /// </summary>
        public void RevertPath(int colorIndex, CellItem item)
        {
            var path = Paths[colorIndex];
            var index = path.IndexOf(item);
            if (index < 0)
            {
                return;
            }
            // Example: line [A, B, C, D] cut back to B gives index 1 and removes [C, D]. As in
            // ClearPath, they leave the line before Release checks it.
            var removed = path.GetRange(index + 1, path.Count - index - 1);
            path.RemoveRange(index + 1, removed.Count);
            foreach (var cell in removed)
            {
                Release(cell);
            }
            Lineboard.Ins.RefreshLine();
        }

        /// <summary>
        /// A cell taken off a line is empty again, unless another line still runs through it.
        /// </summary>
        private void Release(CellItem cell)
        {
            foreach (var pair in Paths)
            {
                // The first line in Paths that still holds the cell gives it its colour, and its
                // status is left alone.
                if (pair.Value.Contains(cell))
                {
                    cell.SetColor(pair.Key);
                    return;
                }
            }
            cell.SetStatus(CellStatus.Normal);
            cell.SetPassVisable(false);
            // Nodes keep their own colour; other cells go back to colour 0.
            if (cell.Type != CellType.Node)
            {
                cell.SetColor(0);
            }
        }

        public void SetPathPassVisable(int colorIndex, bool visable)
        {
            foreach (var cell in Paths[colorIndex])
            {
                cell.SetPassVisable(visable);
            }
        }

        public void PlayHideAnima()
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                // Delays spread from 0 to just under 0.5 over ItemList; mirror cells are not in it
                // and get no animation.
                ItemList[i].PlayHideAnima(i * 0.5f / ItemList.Count);
            }
        }
    }
}
