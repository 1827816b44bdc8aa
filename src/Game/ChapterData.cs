using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// One chapter: its board kind, looks, unlock rule and price, and its levels in sections. The
    /// lock is saved.
    /// </summary>
    public class ChapterData
    {
        private const string SaveModule = "Chapter";

        public string Name;
        public string Desc;
        public LevelModeType Mode;
        public ChapterUnlockType UnlockType;
        public int UnlockValue;
        public Color BackColor;
        public Color LockBackColor;
        public Color FaceColor;
        public Color LockFaceColor;
        public Color LevelColor;
        public List<string> SectionDesc = new List<string>();
        public List<List<LevelData>> SectionList = new List<List<LevelData>>();

        [JsonProperty("Lock")]
        private bool _lock;

        [JsonProperty("Face")]
        private int _face;

        [JsonIgnore]
        public List<LevelData> LevelList { get; private set; }

        /// <summary>
        /// Numbers the levels through the sections, so a level's number is its ChapterIndex + 1.
        /// </summary>
        public void Init()
        {
            LevelList = new List<LevelData>();
            foreach (var section in SectionList)
            {
                foreach (var level in section)
                {
                    level.Init(this, LevelList.Count);
                    LevelList.Add(level);
                }
            }
        }

        [JsonIgnore]
        public Sprite Face
        {
            get { return GameData.Ins.Faces4[_face]; }
        }

        [JsonIgnore]
        public bool Lock
        {
            get { return SaveData.Get(SaveModule, Name + "_Lock", _lock); }
            set { SaveData.Set(SaveModule, Name + "_Lock", value); }
        }

        [JsonIgnore]
        public int PassLevelCount
        {
            get { return LevelList.FindAll(level => level.Pass).Count; }
        }

        /// <summary>
        /// The section that holds the first level not yet passed.
        /// </summary>
        [JsonIgnore]
        public int ShowPageIndex
        {
            get
            {
                for (int i = 0; i < SectionList.Count; i++)
                {
                    if (SectionList[i].Exists(level => !level.Pass))
                    {
                        return i;
                    }
                }
                return 0;
            }
        }

        public void UnLock()
        {
            Lock = false;
            if (UnlockType == ChapterUnlockType.UnlockFirstLevel && LevelList.Count > 0)
            {
                LevelList[0].Lock = false;
            }
        }

        /// <summary>
        /// Puts the chapter and its levels back to their first state.
        /// </summary>
        public void ResetProgress()
        {
            SaveData.Delete(SaveModule, Name + "_Lock");
            foreach (var level in LevelList)
            {
                level.ResetProgress();
            }
        }
    }
}
