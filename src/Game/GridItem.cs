/*
 * Blinks one grid image through a palette picked by the client's light setting, then restores its
 * original color. StartBlink stops any running blink before starting a new one, and disabling the
 * object stops it and resets the color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex;
using Dorrimex.Inspector;
using Dorrimex.Maths;
using Color = UnityEngine.Color;

namespace Game
{
    public class GridItem : MonoBehaviour
    {
        public Image Grid;
        public Color OriginColor;
        [Reorderable]
        public List<Color> LightBlinkColors;
        [Reorderable]
        public List<Color> DarkBlinkColors;
        public float IntervialTime = 0.2F;
        public int Loop = 2;

        private Coroutine _blinkCoroutine;

        public void Clear()
        {
            if (_blinkCoroutine != null)
            {
                StopCoroutine(_blinkCoroutine);
                _blinkCoroutine = null;
            }
            Grid.color = OriginColor;
        }

        public void StartBlink()
        {
            Clear();
            _blinkCoroutine = StartCoroutine(_blink());
        }

        public void OnDisable()
        {
            Clear();
        }

        private IEnumerator _blink()
        {
            // A UISwitchLight of 0 selects the dark palette, and any other value selects the light
            // one.
            int light = GameClient.Client.Ins.UISwitchLight;
            List<Color> colors = light == 0 ? DarkBlinkColors : LightBlinkColors;
            // Each color is held for IntervialTime. Example: Loop 2 with three colors at 0.2
            // seconds gives six steps, about 1.2 seconds.
            for (int i = 0; i < Loop; i++)
            {
                for (int j = 0; j < colors.Count; j++)
                {
                    Color color = colors[j];
                    Grid.color = color;
                    yield return new WaitForSeconds(IntervialTime);
                }
            }

            // The color is reset after the last step, so a finished blink leaves the grid as it
            // started.
            Grid.color = OriginColor;
        }
    }
}
