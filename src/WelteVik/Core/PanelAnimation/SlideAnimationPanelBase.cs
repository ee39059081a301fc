/*
 * Base for panels whose direct children LeftWindow, RightWindow, TopWindow and BottomWindow slide
 * in from their edges through SlideAnimation. Awake collects those windows, keys each by its edge,
 * starts loading a mask that closes the panel when clicked, and wires a close button if one was
 * registered. Closing by mask or button runs OnPanelClose and then HidePanel, whose close
 * animation destroys the panel by default. With no windows found, ShowPanel and HidePanel do
 * nothing.
 */
using System.Collections.Generic;
using WelteVik.Core.Resource;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelteVik.Core.PanelAnimation
{
    /// <summary>
    /// 从四周弹出的面板
    /// 需要一个窗口面板和一个关闭按钮
    /// </summary>
    public abstract class SlideAnimationPanelBase : MonoBehaviour, IPanel
    {
        /// <summary>
        /// Set only through RegisterCloseButton; Awake wires it when it is non-null at that point.
        /// </summary>
        private Button closeButton;
        private GameObject panelMask;

        private GameObject leftWindow;
        private GameObject rightWindow;
        private GameObject topWindow;
        private GameObject bottomWindow;
        private UnityEngine.UI.Button maskButton;

        /// <summary>
        /// Holds zero to four entries, built once in Awake and passed by reference to each
        /// SlideAnimation.
        /// </summary>
        private Dictionary<GameObject, WindowAnchor> windowsDic;
        protected void Awake()
        {
            FindWindowInChild();
            InitWindows();
            // The mask is requested after the windows are mapped. panelMask stays null until the
            // load callback runs, and any animation built before then skips the mask fade.
            AddPanelMask();

            // A button registered after this check is stored but never gets the click listener.
            if (closeButton != null)
            {
                closeButton.onClick.AddListener(OnCloseClick);
            }

        }

        protected void RegisterCloseButton(Button close)
        {
            closeButton = close;
        }


        private void FindWindowInChild()
        {
            // Find with a bare name checks direct children only; a missing name leaves that field
            // null.
            if (transform.Find("LeftWindow"))
            {
                leftWindow = transform.Find("LeftWindow").gameObject;
            }

            if (transform.Find("RightWindow"))
            {
                rightWindow = transform.Find("RightWindow").gameObject;
            }

            if (transform.Find("TopWindow"))
            {
                topWindow = transform.Find("TopWindow").gameObject;
            }

            if (transform.Find("BottomWindow"))
            {
                bottomWindow = transform.Find("BottomWindow").gameObject;
            }

        }

        private void InitWindows()
        {
            windowsDic = new Dictionary<GameObject, WindowAnchor>();

            if (leftWindow != null)
            {
                windowsDic.Add(leftWindow, WindowAnchor.Left);
            }

            if (rightWindow != null)
            {
                windowsDic.Add(rightWindow, WindowAnchor.Right);
            }

            if (topWindow != null)
            {
                windowsDic.Add(topWindow, WindowAnchor.Top);
            }

            if (bottomWindow != null)
            {
                windowsDic.Add(bottomWindow, WindowAnchor.Bottom);
            }
        }

        private void AddPanelMask()
        {
            Singleton<ResourcesManager>.Instance.LoadAsset(
                "Prefabs/UIModule/_Common/PanelMask",
                go =>
                {
                    panelMask = Instantiate(go);
                    panelMask.transform.SetParent(transform, false);
                    // As the first sibling, the mask sits behind the windows in draw order.
                    panelMask.transform.SetAsFirstSibling();
                    maskButton = panelMask.GetComponent<UnityEngine.UI.Button>();
                    // Clicking the mask goes through OnCloseClick, the same path the close button
                    // uses.
                    maskButton.onClick.AddListener(OnCloseClick);
                }, false, true);

        }

        private void OnCloseClick()
        {
            // The hook runs here rather than in HidePanel, so calling HidePanel directly skips it.
            OnPanelClose();
            HidePanel();
        }

        protected virtual void OnPanelClose()
        {

        }

        /// <summary>
        /// 隐藏面板
        /// </summary>
        /// <param name="destroyAfterAnimation"></param>
        public void HidePanel(bool destroyAfterAnimation = true)
        {
            if (windowsDic.Count == 0)
            {
                return;
            }

            // panelMask is read at this call, and SlideAnimation's default duration of 0.2 seconds
            // applies.
            PanelAnimationBase anim = new SlideAnimation(gameObject, windowsDic, panelMask);
            anim.PlayClose(destroyAfterAnimation);
        }

        /// <summary>
        /// 显示面板
        /// </summary>
        public void ShowPanel()
        {
            if (windowsDic.Count == 0)
            {
                return;
            }

            PanelAnimationBase anim = new SlideAnimation(gameObject, windowsDic, panelMask);
            anim.PlayOpen();
        }
    }
}
