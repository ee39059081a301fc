using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Event;
using WelteVik.Core.Panel;

namespace WelteVik.Core.PopupMessage
{
    /// <summary>
    /// Two-button dialog whose callback gets true for confirm and false for cancel, then hides
    /// itself unless the callback showed the next dialog in it.
    /// </summary>
    public class PopupMessageDialogPanel : MiddlePanelBase
    {
        [Header("按钮")] [SerializeField] private Button confirmButton = null;
        [SerializeField] private Button cancelButton = null;

        [Header("文字")] [SerializeField] private Text titleText = null;
        [SerializeField] private Text contentText = null;
        [SerializeField] private Text confirmText = null;
        private System.Action<bool> dialogAction;
        private bool shown;


        private void Awake()
        {
            // Set before base.Awake so clicking the mask does not close the dialog and the user
            // must pick a button.
            ActiveMaskCloseButton = false;
            base.Awake();
            confirmButton.onClick.AddListener(OnConfirmClick);
            cancelButton.onClick.AddListener(OnCancelClick);
        }

        /// <summary>
        /// The callback is replaced on each call, so only the last caller is answered.
        /// </summary>
        public void ShowDialog(string title, string content, string confirm, System.Action<bool> action)
        {
            ShowPanel();
            titleText.text = title;
            contentText.text = content;
            confirmText.text = confirm;
            dialogAction = action;
            shown = true;
        }

        private void OnConfirmClick()
        {
            AnswerDialog(true);
        }

        private void OnCancelClick()
        {
            AnswerDialog(false);
        }

        /// <summary>
        /// The callback runs before hiding so it can still read the panel state; the manager reuses
        /// this panel for a dialog the callback shows, so then it stays open.
        /// </summary>
        private void AnswerDialog(bool confirmed)
        {
            shown = false;
            dialogAction?.Invoke(confirmed);
            if (!shown)
            {
                HidePanel(true);
            }
        }
    }
}
