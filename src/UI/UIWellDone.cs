/*
 * Completion dialog, shown through the controller's Dialog instead of as a full screen. Restart
 * closes it and starts the current game mode again, and Exit takes the UI back to the time-trial
 * menu.
 */
namespace UI
{
    using Dorrimex.UI;
    using UnityEngine;
    using UnityEngine.UI;
    using Game;

    public class UIWellDone : UIBehaviour<UIWellDone>
    {
        public GameObject BtnRestart;
        public GameObject BtnExit;
        public Text TextMsg;

        public override void Awake()
        {
            base.Awake();
            UIEventListener.Get(BtnRestart).onClick += (go, data) =>
            {
                this.Back();
                GameModeBase.Ins.GameStart();
            };
            UIEventListener.Get(BtnExit).onClick += (go, data) =>
            {
                UIController.Ins.BackTo(UITimeTrial.Ins);
            };
        }

        public override void Show()
        {
            UIController.Ins.Dialog.Show(UIName);
        }
    }
}
