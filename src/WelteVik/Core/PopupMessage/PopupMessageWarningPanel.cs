/*
 * Warning panel with a single close button. ShowWarning opens it and stores the texts and the
 * callback. Clicking close runs that callback and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Event;
using WelteVik.Core.Panel;

namespace WelteVik.Core.PopupMessage
{
    public class PopupMessageWarningPanel : MiddlePanelBase
    {
        [Header("按钮")] [SerializeField] private Button closeButton = null;

        [Header("文字")] [SerializeField] public Text titleText = null;
        [SerializeField] public Text contentText = null;
        [SerializeField] public Text confirmText = null;
        private System.Action callback;


        private void Awake()
        {
            // The flag is cleared before base.Awake(), so the base setup already sees false when
            // it runs.
            ActiveMaskCloseButton = false;
            base.Awake();
            closeButton.onClick.AddListener(OnWarningCloseClick);
        }

        private void Start()
        {
        }

        public void ShowWarning(string title, string content, string confirm, System.Action action = null)
        {
            ShowPanel();
            titleText.text = title;
            contentText.text = content;
            confirmText.text = confirm;
            callback = action;
            
        }
        
        /// <summary>
        /// The callback runs first and the panel is hidden afterwards in every case, even when the
        /// callback called ShowWarning again on this reused panel.
        /// </summary>
        private void OnWarningCloseClick()
        {
            callback?.Invoke();
            HidePanel(true);
        }
    }
}
