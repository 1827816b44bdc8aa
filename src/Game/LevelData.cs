using System.Collections.Generic;
using Newtonsoft.Json;

namespace Game
{
    /// <summary>
    /// One level: the board (size, edge, cells, walls, warps, bridges) and its solution, with the
    /// progress saved under its Key. Cells holds a row of characters for each y: '.' an empty
    /// cell, '1'-'9' a node of that colour, '#' a block, '_' or ' ' a hole. Walls are "x,y,side",
    /// warps "x,y,x,y", bridges "x,y", and each Result string the x,y pairs of one colour's line.
    /// </summary>
    public class LevelData
    {
        private const string SaveModule = "Level";

        public string Key;
        public int Width;
        public int Height;
        public EdgeType Edge = EdgeType.Square;
        public List<string> Cells = new List<string>();
        public List<string> Walls = new List<string>();
        public List<string> Warps = new List<string>();
        public List<string> Bridges = new List<string>();
        public List<string> Result = new List<string>();

        [JsonIgnore]
        public ChapterData Chapter { get; private set; }

        /// <summary>
        /// The level's place in its chapter, from 0.
        /// </summary>
        [JsonIgnore]
        public int ChapterIndex { get; private set; }

        /// <summary>
        /// The colour index of each line, one for each pair of nodes.
        /// </summary>
        [JsonIgnore]
        public List<int> Colors { get; private set; }

        [JsonIgnore]
        public LevelModeType Mode
        {
            get { return Chapter.Mode; }
        }

        public void Init(ChapterData chapter, int chapterIndex)
        {
            Chapter = chapter;
            ChapterIndex = chapterIndex;
            Colors = new List<int>();
            foreach (var row in Cells)
            {
                foreach (var c in row)
                {
                    if (c >= '1' && c <= '9' && !Colors.Contains(c - '0'))
                    {
                        Colors.Add(c - '0');
                    }
                }
            }
        }

        private char GetChar(int x, int y)
        {
            return y < Cells.Count && x < Cells[y].Length ? Cells[y][x] : ' ';
        }

        public CellType GetCellType(int x, int y)
        {
            var c = GetChar(x, y);
            if (c == '.') return CellType.Path;
            if (c == '#') return CellType.Block;
            if (c >= '1' && c <= '9') return CellType.Node;
            return CellType.None;
        }

        public int GetColorIndex(int x, int y)
        {
            var c = GetChar(x, y);
            return c >= '1' && c <= '9' ? c - '0' : 0;
        }

        [JsonIgnore]
        public bool Pass
        {
            get { return SaveData.Get(SaveModule, Key + "_Pass", false); }
            set { SaveData.Set(SaveModule, Key + "_Pass", value); }
        }

        /// <summary>
        /// Only a chapter's first level starts open.
        /// </summary>
        [JsonIgnore]
        public bool Lock
        {
            get { return SaveData.Get(SaveModule, Key + "_Lock", ChapterIndex != 0); }
            set { SaveData.Set(SaveModule, Key + "_Lock", value); }
        }

        /// <summary>
        /// int.MaxValue until the level is solved.
        /// </summary>
        [JsonIgnore]
        public int BestMoveCount
        {
            get { return SaveData.Get(SaveModule, Key + "_Best", int.MaxValue); }
            set { SaveData.Set(SaveModule, Key + "_Best", value); }
        }

        [JsonIgnore]
        public bool BestPlay
        {
            get { return SaveData.Get(SaveModule, Key + "_BestPlay", false); }
            set { SaveData.Set(SaveModule, Key + "_BestPlay", value); }
        }

        /// <summary>
        /// Marks the level passed and opens the next one.
        /// </summary>
        public void PassLevel()
        {
            Pass = true;
            var next = NextLevel();
            if (next != null)
            {
                next.Lock = false;
            }
        }

        public LevelData NextLevel()
        {
            return ChapterIndex + 1 < Chapter.LevelList.Count ? Chapter.LevelList[ChapterIndex + 1] : null;
        }

        public LevelData PreviousLevel()
        {
            return ChapterIndex > 0 ? Chapter.LevelList[ChapterIndex - 1] : null;
        }

        public void ResetProgress()
        {
            SaveData.Delete(SaveModule, Key + "_Pass");
            SaveData.Delete(SaveModule, Key + "_Lock");
            SaveData.Delete(SaveModule, Key + "_Best");
            SaveData.Delete(SaveModule, Key + "_BestPlay");
        }
    }
}
