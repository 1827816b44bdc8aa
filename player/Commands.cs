// The typed commands a person plays with: what is on screen, the board as text, and touches
// (click, drag through cells, swipe), each followed by half a second of frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Dorrimex.UI;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Turns typed lines into reads of the live UI and simulated touches. Run splits a line into
    /// words, Execute picks the command from the first word, and every command except quit is then
    /// followed by half a second of frames so the game reacts before the next line. OpenScreens
    /// gathers the main screen's top and the dialog and tip stacks; Clickables keeps their
    /// listeners that are visible and reachable by a raycast; Find matches a typed label against
    /// those. Click, Swipe and Drag press, move and release through the TouchInputModule on the
    /// current EventSystem, running one frame between steps. Show and Board only read state and
    /// format it as text.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// The step every simulated frame advances; sixty of them make one second.
        /// </summary>
        public const float Frame = 1 / 60f;

        /// <summary>
        /// Also the answer to an unknown command, too few words, or a number or cell that does not
        /// parse.
        /// </summary>
        public const string Help = "commands: show | board | click NAME | drag X,Y X,Y ... | swipe NAME DX DY | wait SECONDS | quit";

        public static void Wait(float seconds)
        {
            // Runs whole frames until their sum reaches the time. The small margin keeps float
            // rounding from adding a frame: thirty steps of 1/60 may sum to just under 0.5, which
            // would otherwise run a thirty-first. Zero or a negative time runs no frame.
            for (float t = 0; t < seconds - 0.0001f; t += Frame) Host.RunFrame(Frame);
        }

        /// <summary>Runs one command line and gives back what it shows.</summary>
        public static string Run(string line)
        {
            // Runs of spaces and tabs count as one separator, and a line of only whitespace gives
            // no words.
            var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // A blank line runs no frames and prints nothing.
            if (words.Length == 0) return string.Empty;
            string output;
            try
            {
                // A FormatException comes from Number's parse or Cell's coordinate check; it
                // becomes the help text, and the frames below still run.
                output = Execute(words);
            }
            catch (FormatException)
            {
                output = Help;
            }
            // Quit skips the wait so the read loop in Program can stop at once.
            if (words[0] != "quit") Wait(0.5f);
            return output;
        }

        static string Execute(string[] words)
        {
            // The words after the command, rejoined with single spaces, so a label containing
            // spaces can be clicked; tabs or double spaces in it become one space.
            var rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "show": return Show();
                case "board": return Board();
                case "click": return Click(rest);
                case "drag": return Drag(words.Skip(1).ToArray());
                case "swipe":
                    if (words.Length < 4) return Help;
                    // The last two words are the offsets and everything between the command and
                    // them is the label: "swipe Level 1 0 -200" gives label "Level 1", dx 0, dy
                    // -200.
                    return Swipe(string.Join(" ", words.Skip(1).Take(words.Length - 3)), Number(words[words.Length - 2]), Number(words[words.Length - 1]));
                case "wait":
                    if (words.Length < 2) return Help;
                    // Words after the number are ignored.
                    Wait(Number(words[1]));
                    return string.Empty;
                case "quit":
                    // Program's loop checks this flag before reading another line.
                    Host.QuitRequested = true;
                    return string.Empty;
                default: return Help;
            }
        }

        /// <summary>
        /// Invariant culture means "0.5" parses the same whatever the machine's locale; bad text
        /// throws FormatException, which Run turns into help.
        /// </summary>
        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Looked up again on every use from whichever EventSystem is current.
        /// </summary>
        static TouchInputModule Input { get { return EventSystem.current.GetComponent<TouchInputModule>(); } }

        /// <summary>The screens a person sees: the top main screen, then dialogs and tips.</summary>
        public static List<KeyValuePair<string, UIBehaviour>> OpenScreens()
        {
            var list = new List<KeyValuePair<string, UIBehaviour>>();
            var controller = UIController.Ins;
            if (controller.Main.Top != null) list.Add(new KeyValuePair<string, UIBehaviour>("screen", controller.Main.Top));
            // Order matters to Find: it takes the first match, so when a label repeats, the main
            // screen wins over dialogs and dialogs over tips.
            foreach (var ui in controller.Dialog.Stack) list.Add(new KeyValuePair<string, UIBehaviour>("dialog", ui));
            foreach (var ui in controller.Tip.Stack) list.Add(new KeyValuePair<string, UIBehaviour>("tip", ui));
            return list;
        }

        /// <summary>On screen and not clipped away by a mask.</summary>
        static bool Visible(GameObject go)
        {
            // The world position is taken directly as a screen point; anything outside 0..width
            // and 0..height counts as off screen.
            Vector2 p = go.transform.position;
            if (p.x < 0 || p.y < 0 || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height) return false;
            for (var t = go.transform; t != null; t = t.parent)
            {
                // Every ancestor with a RectMask2D must contain the point, so a button scrolled
                // out of a masked list is hidden even though it is still active.
                if (t.GetComponent<RectMask2D>() != null && !((RectTransform)t).Contains(p)) return false;
            }
            return true;
        }

        /// <summary>What a person calls an object: its name, or for a copy of a prefab its first text.</summary>
        public static string Label(GameObject go)
        {
            // Only instantiated copies, whose names end in "(Clone)", are labelled by text; other
            // objects keep their own name.
            if (!go.name.EndsWith("(Clone)")) return go.name;
            var text = go.GetComponentsInChildren<Text>(true).FirstOrDefault();
            // Includes inactive texts; if there is none or its text is empty, the name is used, so
            // a level button copy showing "12" is called "12".
            return text != null && text.text.Length > 0 ? text.text : go.name;
        }

        /// <summary>
        /// Where a touch reaches the object: its centre, else another spot inside it that
        /// nothing covers; null where nothing of it can be touched.
        /// </summary>
        static Vector2? TouchPoint(GameObject go)
        {
            var rect = (RectTransform)go.transform;
            // Size is sizeDelta times the lossy scale: 130 by 130 at scale 0.5 gives 65 by 65, and
            // the probes sit about 21.7 units either side of the position.
            var size = Vector3.Scale(rect.lossyScale, rect.sizeDelta);
            // Nine probes, centre first, at a third of the size each way, so a partly covered
            // object can still be touched.
            foreach (var fx in new[] { 0f, -1 / 3f, 1 / 3f })
            {
                foreach (var fy in new[] { 0f, 1 / 3f, -1 / 3f })
                {
                    var p = (Vector2)rect.position + new Vector2(size.x * fx, size.y * fy);
                    if (p.x < 0 || p.y < 0 || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height) continue;
                    var hit = EventSystem.current.RaycastTop(p);
                    // The top raycast hit is walked up to its pointer-down handler, which must be
                    // this object; a covering panel or a child with its own handler fails that
                    // probe, while a plain child image still counts.
                    if (ExecuteEvents.GetEventHandler<IPointerDownHandler>(hit) == go) return p;
                }
            }
            return null;
        }

        /// <summary>Objects that take a touch and that a touch reaches.</summary>
        public static List<GameObject> Clickables()
        {
            var list = new List<GameObject>();
            foreach (var open in OpenScreens())
            {
                foreach (var listener in open.Value.GetComponentsInChildren<UIEventListener>())
                {
                    var go = listener.gameObject;
                    // Skipped when inactive or when none of the click, down or up callbacks is
                    // set.
                    if (!listener.isActiveAndEnabled || (listener.onClick == null && listener.onDown == null && listener.onUp == null)) continue;
                    if (Visible(go) && TouchPoint(go) != null) list.Add(go);
                }
            }
            return list;
        }

        static string Show()
        {
            var sb = new StringBuilder();
            foreach (var open in OpenScreens())
            {
                // One header per open screen: its kind and UIName.
                sb.AppendLine(open.Key + ": " + open.Value.UIName);
                foreach (var text in open.Value.GetComponentsInChildren<Text>())
                {
                    // Only texts in active children that are non-empty and on screen; newlines are
                    // flattened so each stays on one output line.
                    if (text.text.Length > 0 && Visible(text.gameObject)) sb.AppendLine("  " + text.name + ": " + text.text.Replace("\n", " "));
                }
                // Laid-out marks without text, such as page dots, by colour.
                foreach (var layout in open.Value.GetComponentsInChildren<GridLayoutGroup>())
                {
                    // Direct child images of a layout that carry no text, even inactive, so
                    // labelled buttons in a grid are left out.
                    var marks = layout.GetComponentsInChildren<Image>().Where(i => i.transform.parent == layout.transform && i.GetComponentsInChildren<Text>(true).Length == 0).ToList();
                    if (marks.Count > 0) sb.AppendLine("  " + layout.name + ": " + string.Join(" ", marks.Select(i => i.color.ToString())));
                }
            }
            // These labels are exactly what click accepts.
            sb.Append("click: " + string.Join(", ", Clickables().Select(Label)));
            return sb.ToString();
        }

        static GameObject Find(string label)
        {
            var clickables = Clickables();
            // Label first, raw name second, so a copy can still be reached by its object name;
            // null when neither matches.
            return clickables.FirstOrDefault(go => Label(go) == label) ?? clickables.FirstOrDefault(go => go.name == label);
        }

        static string Click(string label)
        {
            var go = Find(label);
            if (go == null) return "nothing called '" + label + "' to click here";
            var p = TouchPoint(go).Value;
            Input.Press(p);
            Host.RunFrame(Frame);
            // Press and release on the same point one frame apart.
            Input.Release(p);
            return string.Empty;
        }

        static string Swipe(string label, float dx, float dy)
        {
            var go = Find(label);
            if (go == null) return "nothing called '" + label + "' to swipe here";
            var start = TouchPoint(go).Value;
            Input.Press(start);
            const int steps = 10;
            for (int i = 1; i <= steps; i++)
            {
                Host.RunFrame(Frame);
                // Ten equal steps with a frame before each: dy -200 moves the finger 20 units per
                // step, and the release lands on the full offset.
                Input.Move(start + new Vector2(dx, dy) * ((float)i / steps));
            }
            Input.Release(start + new Vector2(dx, dy));
            return string.Empty;
        }

        static Chessboard ActiveBoard
        {
            get
            {
                var board = Chessboard.Ins;
                // Null unless the board exists, is active in the hierarchy and its item grid has
                // been filled.
                return board != null && board.gameObject.activeInHierarchy && board.Items != null ? board : null;
            }
        }

        static CellItem Cell(Chessboard board, string text)
        {
            var parts = text.Split(',');
            int x, y;
            // Cells are written "x,y"; a wrong part count or a non-integer throws FormatException,
            // which Run answers with help.
            if (parts.Length != 2 || !int.TryParse(parts[0], out x) || !int.TryParse(parts[1], out y)) throw new FormatException();
            // Out-of-range coordinates give null, which Drag reports as "no such cell".
            return x >= 0 && y >= 0 && x < board.Width && y < board.Height ? board.Items[x, y] : null;
        }

        /// <summary>
        /// A finger pressed on the first cell, moved through the others in small steps, and
        /// lifted on the last. Between a warp's two cells it goes out over the edge onto the
        /// mirror cell, then on from the cell it came in at.
        /// </summary>
        static string Drag(string[] cells)
        {
            var board = ActiveBoard;
            if (board == null) return "no board here";
            if (cells.Length == 0) return Help;
            // All cells are resolved before any press, so a bad cell sends no input at all.
            var path = cells.Select(c => Cell(board, c)).ToList();
            if (path.Contains(null)) return "no such cell";
            Vector3 finger = path[0].transform.position;
            Input.Press(finger);
            Host.RunFrame(Frame);
            bool pastEdge = false;
            for (int i = 1; i < path.Count; i++)
            {
                var from = path[i - 1];
                var to = path[i];
                if (pastEdge)
                {
                    // After a warp step the finger is over the mirror past the edge; it jumps back
                    // onto the real cell it crossed into before moving on.
                    finger = from.transform.position;
                    Input.Move(finger);
                    Host.RunFrame(Frame);
                }
                var target = to.transform.position;
                // A warp step is one whose next cell is the previous cell's cross partner and has
                // a mirror; the finger then aims at the mirror instead of the cell.
                pastEdge = from.CrossItem == to && to.MirrorItem != null;
                if (pastEdge) target = to.MirrorItem.transform.position;
                var start = finger;
                // Steps of at most a quarter cell: two cells 100 apart with ItemSize 100 take
                // ceil(100 / 25) = 4 steps; zero distance still takes one.
                var steps = Math.Max(1, (int)Math.Ceiling(((Vector2)(target - start)).magnitude / (board.ItemSize / 4)));
                for (int s = 1; s <= steps; s++)
                {
                    finger = Vector3.Lerp(start, target, (float)s / steps);
                    Input.Move(finger);
                    Host.RunFrame(Frame);
                }
            }
            // If the last step was a warp, the release lands on the mirror past the edge.
            Input.Release(finger);
            return string.Empty;
        }

        /// <summary>
        /// Colour 1 gives 'a', 2 gives 'b', and so on.
        /// </summary>
        static string Letter(int colorIndex) { return ((char)('a' + colorIndex - 1)).ToString(); }

        /// <summary>A cell as one character: a node's colour number, a line's letter, '.' empty, '#' block.</summary>
        static string Token(Chessboard board, CellItem cell)
        {
            if (cell == null || cell.Type == CellType.None) return " ";
            if (cell.Type == CellType.Block) return "#";
            if (cell.Type == CellType.Node) return cell.ColorIndex.ToString();
            // The letters of every path whose cells include this one, in the order Paths gives
            // them.
            var lines = board.Paths.Where(p => p.Value.Contains(cell)).Select(p => Letter(p.Key)).ToList();
            if (lines.Count > 0) return string.Concat(lines);
            // A bridge no line uses shows '+'.
            return cell.IsBridge ? "+" : ".";
        }

        /// <summary>What the copy of a warp cell drawn past the far edge shows.</summary>
        static string Mirror(Chessboard board, CellItem cell)
        {
            var mirror = cell.MirrorItem;
            if (mirror == null) return "?";
            // The mirror shows its own colour's letter only when it is passed and is not a node;
            // otherwise it repeats the real cell's token.
            return mirror.Status == CellStatus.Pass && mirror.Type != CellType.Node ? Letter(mirror.ColorIndex) : Token(board, cell);
        }

        static string Board()
        {
            var board = ActiveBoard;
            if (board == null) return "no board here";
            var game = GameModeBase.Ins;
            var sb = new StringBuilder();
            // Size and edge type, completed over total flows, moves, and how many line objects the
            // line board holds.
            sb.AppendLine(string.Format("board {0}x{1} {2}  flows {3}/{4}  moves {5}  lines {6}", board.Width, board.Height, board.Edge, game.CompletePathCount, game.PathCount, game.MoveCount, Lineboard.Ins.Lines.Count));
            // Column ruler shows only the last digit, so column 12 reads 2.
            sb.AppendLine("   " + string.Join(" ", Enumerable.Range(0, board.Width).Select(x => x % 10)));
            if (board.Edge == EdgeType.Hexagon)
            {
                for (int y = 0; y < board.Height; y++)
                {
                    for (int odd = 0; odd < 2; odd++)
                    {
                        var row = new StringBuilder(odd == 0 ? (y % 10) + "  " : "   ");
                        // Each board row prints as two text rows: even columns on the first, odd
                        // columns half a row lower on the second; the last row's odd half is left
                        // out.
                        for (int x = 0; x < board.Width; x++) row.Append(x % 2 == odd && (odd == 0 || y < board.Height - 1) ? Token(board, board.Items[x, y]) + " " : "  ");
                        sb.AppendLine(row.ToString().TrimEnd());
                    }
                }
            }
            else
            {
                for (int y = 0; y < board.Height; y++)
                {
                    var row = new StringBuilder((y % 10) + "  ");
                    var below = new StringBuilder("   ");
                    for (int x = 0; x < board.Width; x++)
                    {
                        var cell = board.Items[x, y];
                        var token = Token(board, cell);
                        // Any token longer than one character, such as two lines sharing a cell,
                        // shows as '*' to keep columns aligned.
                        row.Append(token.Length > 1 ? "*" : token);
                        row.Append(x + 1 < board.Width && LinkCore.CheckWall(board.Items[x + 1, y], cell) ? "|" : " ");
                        // A '|' marks a wall to the right-hand neighbour and a '-' a wall to the
                        // cell below, as LinkCore.CheckWall reports them.
                        below.Append(y + 1 < board.Height && LinkCore.CheckWall(board.Items[x, y + 1], cell) ? "- " : "  ");
                    }
                    sb.AppendLine(row.ToString().TrimEnd());
                    // The wall row is printed only when it holds at least one wall.
                    if (below.ToString().Trim().Length > 0) sb.AppendLine(below.ToString().TrimEnd());
                }
            }
            foreach (var cell in board.ItemList)
            {
                if (cell.IsBridge) sb.AppendLine(string.Format("bridge {0},{1}: {2}", cell.X, cell.Y, Token(board, cell)));
                var partner = cell.CrossItem;
                // Each warp pair is printed once, from the member that comes first in ItemList.
                if (partner != null && board.ItemList.IndexOf(cell) < board.ItemList.IndexOf(partner))
                {
                    sb.AppendLine(string.Format("warp {0},{1} <-> {2},{3}, mirror cells past the edges: {4} {5}", cell.X, cell.Y, partner.X, partner.Y, Mirror(board, cell), Mirror(board, partner)));
                }
            }
            // Trims the final newline so Program does not print a blank line.
            return sb.ToString().TrimEnd();
        }
    }
}
