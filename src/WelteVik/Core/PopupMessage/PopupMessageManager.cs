/*
 * Shows the three kinds of popup on the tip layer. Tips are rebuilt on each call: the old tip
 * instance is destroyed and a fresh one is added. The warning panel and the dialog panel are each
 * created on first use and then reused. Prefabs come from ResourcesManager, which caches them by
 * path. Because ResourcesLoader is synchronous, each panel exists as soon as its Show call
 * returns.
 */
using UnityEngine;
using WelteVik.Core.Canvas;
using WelteVik.Core.Resource;
using WelteVik.UIModule.Loading;

namespace WelteVik.Core.PopupMessage
{
    public class PopupMessageManager : Singleton<PopupMessageManager>, IManager
    {
        private GameObject tipPanel;
        private GameObject warningPanel;
        private GameObject dialogPanel;
        private string tipPath = "Prefabs/Core/PopupMessage/PopupMessageTipWindow";
        private string warningPath = "Prefabs/Core/PopupMessage/PopupMessageWarningPanel";
        private string dialogPath = "Prefabs/Core/PopupMessage/PopupMessageDialogPanel";

        public void ShowTip(string message, TipPosition pos = TipPosition.Bottom, float duration = 2.0f)
        {
            // Only one tip is shown at a time. After a TipWindow destroys itself at the end of its
            // fade, this field compares equal to null, so nothing is destroyed twice.
            if (tipPanel != null)
            {
                Object.Destroy(tipPanel);
            }

            ResourcesManager.Instance.LoadAsset(tipPath, delegate(GameObject go)
            {
                GameObject obj = null;
                // obj is passed by ref for AddToCanvas to fill from the loaded prefab go; it is
                // read only afterwards.
                UICanvasManager.Instance.AddToCanvas(ref obj, go, PanelLayer.TipLayer);
                obj.GetComponent<TipWindow>().ShowTip(message, pos, duration);
                tipPanel = obj;
            });
        }

        public void ShowWarning(string title, string content, string confirmText, System.Action action = null)
        {
            // The first call fills warningPanel through the ref inside the load callback; later
            // calls reuse that instance and overwrite its texts and callback.
            if (warningPanel == null)
            {
                ResourcesManager.Instance.LoadAsset(warningPath, delegate(GameObject go)
                {
                    UICanvasManager.Instance.AddToCanvas(ref warningPanel, go, PanelLayer.TipLayer);
                    warningPanel.GetComponent<PopupMessageWarningPanel>()
                        .ShowWarning(title, content, confirmText, action);
                });
            }
            else
            {
                warningPanel.GetComponent<PopupMessageWarningPanel>().ShowWarning(title, content, confirmText, action);
            }
        }

        public void ShowDialog(string title, string content, string confirmText, System.Action<bool> callback)
        {
            if (dialogPanel == null)
            {
                ResourcesManager.Instance.LoadAsset(dialogPath, delegate(GameObject go)
                {
                    // Reuse matters here: a dialog callback that calls ShowDialog again lands in
                    // this same panel, which then stays open instead of hiding.
                    UICanvasManager.Instance.AddToCanvas(ref dialogPanel, go, PanelLayer.TipLayer);
                    dialogPanel.GetComponent<PopupMessageDialogPanel>()
                        .ShowDialog(title, content, confirmText, callback);
                });
            }
            else
            {
                dialogPanel.GetComponent<PopupMessageDialogPanel>()
                    .ShowDialog(title, content, confirmText, callback);
            }
        }

        public void Init()
        {
            
        }
    }
}
