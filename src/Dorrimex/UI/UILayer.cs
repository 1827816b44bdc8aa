using System.Collections.Generic;
using UnityEngine;

namespace Dorrimex.UI
{
    /// <summary>
    /// A stack of screens. On the main layer only the top one is shown; on an overlay layer
    /// (dialogs, tips) every one on the stack stays shown over the screens below.
    /// </summary>
    public class UILayer : MonoBehaviour
    {
        public bool Overlay;

        private readonly List<UIBehaviour> _stack = new List<UIBehaviour>();

        public UIBehaviour Top
        {
            get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : null; }
        }

        public IList<UIBehaviour> Stack
        {
            get { return _stack.AsReadOnly(); }
        }

        public bool Contains(UIBehaviour ui)
        {
            return _stack.Contains(ui);
        }

        /// <summary>
        /// Shows the screen of that name found under this layer.
        /// </summary>
        public void Show(string uiName)
        {
            foreach (var ui in GetComponentsInChildren<UIBehaviour>(true))
            {
                if (ui.UIName == uiName)
                {
                    Show(ui);
                    return;
                }
            }
            Debug.LogError("No UI named " + uiName);
        }

        /// <summary>
        /// A screen already on the stack is brought back to the top; otherwise it is pushed.
        /// </summary>
        public void Show(UIBehaviour ui)
        {
            if (_stack.Contains(ui))
            {
                BackTo(ui);
                return;
            }
            if (!Overlay && Top != null)
            {
                Top.gameObject.SetActive(false);
            }
            _stack.Add(ui);
            Open(ui);
        }

        private static void Open(UIBehaviour ui)
        {
            ui.gameObject.SetActive(true);
            ui.OnUISpawn();
            ui.Enable();
        }

        public void Back()
        {
            if (Top != null)
            {
                Close(Top);
            }
        }

        /// <summary>
        /// Takes the screen off the stack; on the main layer the one below it is shown again.
        /// </summary>
        public void Close(UIBehaviour ui)
        {
            bool wasTop = ui == Top;
            if (!_stack.Remove(ui))
            {
                return;
            }
            ui.gameObject.SetActive(false);
            if (!Overlay && wasTop && Top != null)
            {
                Open(Top);
            }
        }

        /// <summary>
        /// Takes screens off until ui is on top.
        /// </summary>
        public void BackTo(UIBehaviour ui)
        {
            if (!_stack.Contains(ui))
            {
                Show(ui);
                return;
            }
            while (Top != ui)
            {
                var top = Top;
                _stack.Remove(top);
                top.gameObject.SetActive(false);
            }
            Open(ui);
        }

        public void Clear()
        {
            while (Top != null)
            {
                Close(Top);
            }
        }
    }
}
