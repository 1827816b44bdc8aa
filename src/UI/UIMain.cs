/*
 * Main screen whose start button, wired once in Awake after the base setup, opens the mode-select
 * UI.
 */
using Dorrimex.UI;
using UnityEngine;

namespace UI
{
    public class UIMain : UIBehaviour<UIMain>
    {
        public GameObject BtnStart;

        public override void Awake()
        {
            base.Awake();

            UIEventListener.Get(BtnStart).onClick += delegate (GameObject go, UnityEngine.EventSystems.PointerEventData data) { this.OpenUIMode(); };
        }

        public void OpenUIMode()
        {
            UIMode.Ins.Show();
        }
    }

}
