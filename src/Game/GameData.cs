using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The game's data: colours by index (0 is unused), the node faces, the chapters with their
    /// sections and levels, and the coins a rewarded video gives. Read from Resources/GameData.json
    /// the first time it is asked for.
    /// </summary>
    public class GameData : MonoSingleton<GameData>
    {
        /// <summary>
        /// Node faces by colour index, for square and for hexagon boards.
        /// </summary>
        public List<Sprite> Faces4;
        public List<Sprite> Faces6;

        private class Data
        {
            public List<Color> Colors = new List<Color>();
            public List<ChapterData> Chapters = new List<ChapterData>();
            public int RewardVidoeAddCoin;
        }

        private class ColorConverter : JsonConverter<Color>
        {
            public override Color ReadJson(JsonReader reader, Type objectType, Color existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                Color color;
                ColorUtility.TryParseHtmlString((string)reader.Value, out color);
                return color;
            }

            public override void WriteJson(JsonWriter writer, Color value, JsonSerializer serializer)
            {
                writer.WriteValue("#" + ColorUtility.ToHtmlStringRGB(value));
            }
        }

        private Data _data;

        private Data Loaded
        {
            get
            {
                if (_data == null)
                {
                    var text = Resources.Load<TextAsset>("GameData").text;
                    _data = JsonConvert.DeserializeObject<Data>(text, new ColorConverter());
                    foreach (var chapter in _data.Chapters)
                    {
                        chapter.Init();
                    }
                }
                return _data;
            }
        }

        public List<Color> Colors
        {
            get { return Loaded.Colors; }
        }

        public List<ChapterData> Chapters
        {
            get { return Loaded.Chapters; }
        }

        public int RewardVidoeAddCoin
        {
            get { return Loaded.RewardVidoeAddCoin; }
        }
    }
}
