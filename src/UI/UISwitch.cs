/*
 * Switches a UI element between visual states by index, setting a sprite, a color and which child
 * object is active. Every enabled instance subscribes to the static OnSwitch delegate, so invoking
 * it with a key and an index updates all instances that share that key together. On enable, the
 * index is read from saved data, defaulting to 1, and applied at once.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using Dorrimex.Inspector;

    public class UISwitch : MonoBehaviour
    {
        public string Key;

        [Reorderable]
        public List<Sprite> Images;

        [Reorderable]
        public List<Color> Colors;

        [Reorderable]
        public List<GameObject> GameObjects;

        Image _image;
        Text _text;

        int _index;

        /// <summary>
        /// It starts as an empty lambda so that invoking it with no subscribers does not throw.
        /// </summary>
        public static Action<string, int> OnSwitch = (a, b) => { };

        public void Awake()
        {
            _image = GetComponent<Image>();
            _text = GetComponent<Text>();
        }

        public void OnEnable()
        {
            OnSwitch += Switch;
            var saveKey = "UISwitch_" + Key;
            _index = SaveData.Get<int>(saveKey, 1);

            Switch(Key, _index);
        }

        public void OnDisable()
        {
            OnSwitch -= Switch;
        }

        public void Switch(string key, int index)
        {
            if (Key == key)
            {
                _index = index;
                // Each list is bounds-checked on its own, so a shorter list simply leaves that
                // aspect unchanged.
                if (_image != null && Images.Count > index)
                {
                    _image.sprite = Images[_index];
                    if (Colors.Count > index)
                    {
                        _image.color = Colors[_index];
                    }
                }
                if (_text != null && Colors.Count > index)
                {
                    _text.color = Colors[_index];
                }
                // Only an index inside the list toggles objects: the one at the index is activated
                // and all others are deactivated.
                if (GameObjects.Count > index)
                {
                    for (var i = 0; i < GameObjects.Count; i++)
                    {
                        GameObjects[i].SetActive(i == index);
                    }
                }
            }
        }
    }
}
