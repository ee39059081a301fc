/*
 * Gathers direct children named LeftWindow, RightWindow, TopWindow and BottomWindow in Awake, maps
 * each to its edge, and drives them with a new MainMenuModulePanelAnimation on every ShowPanel or
 * HidePanel call. Both calls do nothing when no such child exists. Only closing has a subclass
 * hook, OnPanelClose, which runs before the close animation starts.
 */
using System.Collections.Generic;
using WelteVik.Core.Const;
using WelteVik.Core.PanelAnimation;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Core.Panel
{
    /// <summary>
    /// 从四周弹出的面板
    /// </summary>
    public class MainMenuModulePanelBase : MonoBehaviour, IPanel
    {
        /// <summary>
        /// Nothing assigns this field, so the animations get a null mask and
        /// only the windows animate.
        /// </summary>
        private GameObject panelMask;

        private GameObject leftWindow;
        private GameObject rightWindow;
        private GameObject topWindow;
        private GameObject bottomWindow;

        /// <summary>
        /// Built once in Awake. The same instance goes to every animation, and the animation's
        /// constructor adds a CanvasGroup to each window that lacks one.
        /// </summary>
        private Dictionary<GameObject, WindowAnchor> windowsDic;

        protected void Awake()
        {
            FindWindowInChild();
            InitWindows();
        }

        private void FindWindowInChild()
        {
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

        protected virtual void OnPanelClose()
        {
        }

        /// <summary>
        /// 隐藏面板
        /// </summary>
        public void HidePanel(bool destroyAfterAnimation = true)
        {
            // An empty map means no window was found: no hook runs and nothing is destroyed,
            // whatever the flag says.
            if (windowsDic.Count == 0)
            {
                return;
            }

            OnPanelClose();

            // With destroyAfterAnimation true, the panel GameObject is destroyed once the close
            // sequence completes, after the animation's 0.2 second default duration.
            PanelAnimationBase anim = new MainMenuModulePanelAnimation(gameObject, windowsDic, panelMask);
            anim.PlayClose(destroyAfterAnimation);
        }


        public void ShowPanel()
        {
            if (windowsDic.Count == 0)
            {
                return;
            }

            // Opening activates the panel and every window first, so a panel that was left
            // inactive can be shown by this call alone.
            PanelAnimationBase anim = new MainMenuModulePanelAnimation(gameObject, windowsDic, panelMask);
            anim.PlayOpen();
        }
    }
}
