using System;
using System.Collections.Generic;
using Dorrimex.Sound;
using Game;
using GardeTor.AD;
using GardeTor.SDK;
using UI;

namespace GameClient
{
    /// <summary>
    /// The game's start object: starts saving, sound, ads and the SDK, and shows the main screen.
    /// Holds the saved coins and settings.
    /// </summary>
    public class Client : MonoSingleton<Client>
    {
        /// <summary>
        /// Called with the new value whenever an item changes, by item key.
        /// </summary>
        public Dictionary<string, Action<int>> OnItemChange = new Dictionary<string, Action<int>>
        {
            { "Coin", value => { } },
        };

        public int Coin
        {
            get { return SaveData.Get("Coin", 0); }
            set
            {
                SaveData.Set("Coin", value);
                OnItemChange["Coin"](value);
            }
        }

        /// <summary>
        /// Sound on (1) or off (0).
        /// </summary>
        public float VolumeSE
        {
            get { return SaveData.Get("VolumeSE", 1f); }
            set { SaveData.Set("VolumeSE", value); }
        }

        /// <summary>
        /// Light (1) or dark (0), saved under the key the "Light" switches read.
        /// </summary>
        public int UISwitchLight
        {
            get { return SaveData.Get("UISwitch_Light", 1); }
            set { SaveData.Set("UISwitch_Light", value); }
        }

        protected override void Awake()
        {
            base.Awake();
            SaveData.Type = SaveData.SaveType.Json;
        }

        public void Start()
        {
            SfxManager.Ins.SetVolume(SfxType.SE, VolumeSE);
            SfxManager.Ins.SetVolume(SfxType.BGM, VolumeSE);
            SoundManager.Ins.PlayMusic();
            ADManager.Instance.ShowBanner();
            SdkManager.Instance.Init(null);
            UIMain.Ins.Show();
        }

        /// <summary>
        /// Puts every chapter and level back to its first state.
        /// </summary>
        public static void InitLevelData()
        {
            foreach (var chapter in GameData.Ins.Chapters)
            {
                chapter.ResetProgress();
            }
        }
    }
}
