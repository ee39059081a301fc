/*
 * Drives a panel whose child named Window zooms and fades in and out through ZoomAnimationFade,
 * with an optional loaded mask behind it. Awake finds the window, requests the mask prefab and
 * wires the serialized close button. Both the mask and the button lead to OnPanelClose and then
 * HidePanel, which destroys the panel after the close animation.
 */
using WelteVik.Core.Const;
using WelteVik.Core.PanelAnimation;
using WelteVik.Core.Resource;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Core.Panel
{

    /// <summary>
    /// 从中间缩放到全屏的Panel
    /// </summary>
    public class MiddlePanelBase : MonoBehaviour, IPanel
    {

        [Header("关闭按钮")]
        [SerializeField]
        private Button closeBtn;

        [Space]
        //遮罩
        private GameObject panelMask;

        //窗口
        private GameObject zoomWindow;

        /// <summary>
        /// Both flags are read only inside Awake, so they must hold their final values before Awake
        /// runs to take effect.
        /// </summary>
        protected bool ActiveMaskCloseButton = true;

        protected bool ShowPanelMask = true;
        private Button maskButton;

        protected void Awake()
        {
            // A direct child named Window is required; without one, Find returns null and reading
            // gameObject throws.
            zoomWindow = transform.Find("Window").gameObject;

            //加载遮罩
            if (ShowPanelMask)
            {
                Singleton<ResourcesManager>.Instance.LoadAsset(
                    "Prefabs/UIModule/_Common/PanelMask",
                    go =>
                    {
                        panelMask = Instantiate(go);
                        panelMask.transform.SetParent(transform, false);
                        // As the first sibling, the mask is drawn behind every other child of the
                        // panel.
                        panelMask.transform.SetAsFirstSibling();

                        //如果没有激活遮罩的点击事件，设置遮罩不可点击
                        maskButton = panelMask.GetComponent<Button>();
                        if (ActiveMaskCloseButton)
                        {
                            maskButton.onClick.AddListener(OnCloseClick);
                        }
                        else
                        {
                            // Disabling the Button keeps the mask visible but stops its clicks
                            // from invoking onClick.
                            maskButton.enabled = false;
                        }

                    }, false, true);
            }

            //注册关闭按钮
            if (closeBtn != null)
            {
                // closeBtn comes from the inspector. Without it, the panel closes by click only
                // through the mask, and only when ActiveMaskCloseButton is set.
                closeBtn.onClick.AddListener(OnCloseClick);
            }
        }

        private void OnCloseClick()
        {
            OnPanelClose();
            HidePanel();
        }

        protected virtual void OnPanelClose()
        {
        }


        public void HidePanel(bool destroyAfterAnimation = true)
        {
            // panelMask is read at call time. If the load callback has not assigned it yet, the
            // animation runs without the mask fade.
            PanelAnimationBase anim = new ZoomAnimationFade(gameObject, zoomWindow, panelMask, TimeConst.MiddlePanelAnimDuration);
            anim.PlayClose(destroyAfterAnimation);
        }


        public void ShowPanel()
        {
            // Each open builds a new animation using TimeConst.MiddlePanelAnimDuration for the
            // window, while the mask keeps the 0.15 second default.
            PanelAnimationBase anim = new ZoomAnimationFade(gameObject, zoomWindow, panelMask, TimeConst.MiddlePanelAnimDuration);
            anim.PlayOpen();
        }

    }
}
