using UnityEngine;

namespace Dorrimex.UI
{
    /// <summary>
    /// The screens: a main stack of screens, with the Dialog layer and the Tip layer over it.
    /// </summary>
    public class UIController : MonoSingleton<UIController>
    {
        public Camera UICamera;
        public UILayer Main;
        public UILayer Dialog;
        public UILayer Tip;

        public void Show(UIBehaviour ui)
        {
            Main.Show(ui);
        }

        public void Back()
        {
            Main.Back();
        }

        /// <summary>
        /// Closes every dialog and tip, and the screens above ui.
        /// </summary>
        public void BackTo(UIBehaviour ui)
        {
            Tip.Clear();
            Dialog.Clear();
            Main.BackTo(ui);
        }

        /// <summary>
        /// Takes ui off whichever layer shows it.
        /// </summary>
        public void Close(UIBehaviour ui)
        {
            if (Tip.Contains(ui))
            {
                Tip.Close(ui);
            }
            else if (Dialog.Contains(ui))
            {
                Dialog.Close(ui);
            }
            else
            {
                Main.Close(ui);
            }
        }
    }
}
