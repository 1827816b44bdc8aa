/*
 * Displays an integer item count as text. On enable it shows the saved value under Key, defaulting
 * to 0, and subscribes OnChange to the client's change event for that key. On disable it
 * unsubscribes again, so the text follows changes only while active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// This UI items like a text for item value change
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class UIItemValue : MonoBehaviour
    {
        private Text _text;
        public string Key = string.Empty;
        public Text Text
        {
            get
            {
                // Looks up the Text once on first access and reuses it afterwards.
                if (_text == null)
                {
                    _text = GetComponent<Text>();
                }
                return _text;
            }
        }

        public void OnEnable()
        {
            var value = SaveData.Get(Key, 0);
            OnChange(value);
            //listen
            if (GameClient.Client.Ins.OnItemChange.ContainsKey(Key))
            {
                GameClient.Client.Ins.OnItemChange[Key] += OnChange;
            }
        }
        public void OnDisable()
        {
            //remove listen
            if (GameClient.Client.Ins.OnItemChange.ContainsKey(Key))
            {
                GameClient.Client.Ins.OnItemChange[Key] -= OnChange;
            }
        }
        public void OnChange(int value)
        {
            Text.text = value.ToString();
        }
    }
}
