/*
 * Drives the images of one bridge cell: the H and V images are tinted from GameData.Ins.Colors and
 * shown one at a time through SetColorH and SetColorV, and Clear hides both again. The cell's Pass
 * image is tinted and toggled from CellItem.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex;
using Dorrimex.Anim;
using Dorrimex.Sound;
using Dorrimex.UI;
using Dorrimex.UI.Tween;
using Dorrimex.Inspector;
using Object = UnityEngine.Object;

namespace Game
{
    public class BridgeItem : MonoBehaviour
    {
        public Image Back;
        public Image Pass;
        public Image H;
        public Image V;

        public int ColorIndex { get; private set; }

        public void Clear()
        {
            H.gameObject.SetActive(false);
            V.gameObject.SetActive(false);
        }

        public void SetColorH(int colorIndex)
        {
            H.color = GameData.Ins.Colors[colorIndex];
            H.gameObject.SetActive(true);
        }

        public void SetColorV(int colorIndex)
        {
            V.color = GameData.Ins.Colors[colorIndex];
            V.gameObject.SetActive(true);
        }

        /// <summary>
        /// Deactivates all four images, including Back and Pass, which Clear leaves alone.
        /// </summary>
        public void ShowHide()
        {
            Back.gameObject.SetActive(false);
            Pass.gameObject.SetActive(false);
            H.gameObject.SetActive(false);
            V.gameObject.SetActive(false);
        }
    }
}
