/*
 * Dialog shown on the controller's tip layer. ShowMessage offers a single Yes button, while
 * ShowConfirm offers Yes and No. Either button closes the tip with Back before calling the
 * optional callback, and confirm passes true for Yes and false for No.
 */
using Dorrimex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIMessageBox : UIBehaviour<UIMessageBox>
    {
        public Text TextTitle;
        public Text TextContext;
        public GameObject BtnYes;
        public GameObject BtnNo;

        /// <summary>
        /// Opens the box on the controller's tip layer, looked up by its UIName.
        /// </summary>
        public override void Show()
        {
            UIController.Ins.Tip.Show(this.UIName);
        }

        public void ShowMessage(string title, string text, System.Action onDone)
        {
            TextTitle.text = title;
            TextContext.text = text;

            // Assigned rather than added, so the callback from an earlier ShowMessage or
            // ShowConfirm is replaced instead of running again.
            UIEventListener.Get(BtnYes).onClick = delegate (GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                UIController.Ins.Tip.Back();
                if (onDone != null)
                {
                    onDone.Invoke();
                }
            };

            this.BtnYes.gameObject.SetActive(true);
            // No stays hidden, so its handler left from an earlier confirm cannot fire.
            this.BtnNo.gameObject.SetActive(false);

            this.Show();
        }

        public void ShowConfirm(string title, string text, System.Action<bool> onDone)
        {
            TextTitle.text = title;
            TextContext.text = text;

            this.BtnYes.gameObject.SetActive(true);
            this.BtnNo.gameObject.SetActive(true);

            UIEventListener.Get(BtnYes).onClick = delegate (GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                UIController.Ins.Tip.Back();
                if (onDone != null)
                {
                    onDone(true);
                }
            };

            UIEventListener.Get(BtnNo).onClick = delegate (GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                UIController.Ins.Tip.Back();
                if (onDone != null)
                {
                    onDone(false);
                }
            };

            this.Show();
        }
    }
}
