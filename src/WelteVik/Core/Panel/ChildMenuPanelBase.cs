/*
 * Base component for child menu panels built from up to four child windows named LeftWindow,
 * RightWindow, TopWindow and BottomWindow. Awake finds whichever exist and maps each to the screen
 * edge it slides from. ShowPanel and HidePanel run the overridable hook and then play a fresh
 * ChildMenuPanelAnimation over that map. With no such children the hooks still run, but nothing is
 * animated, activated or destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using WelteVik.Core.Const;
using WelteVik.Core.PanelAnimation;

namespace WelteVik.Core.Panel
{
    /// <summary>
    /// 子菜单界面：navigation
    /// </summary>
    public class ChildMenuPanelBase : MonoBehaviour, IPanel
    {
        private GameObject leftWindow;
        private GameObject rightWindow;
        private GameObject topWindow;
        private GameObject bottomWindow;
        private Dictionary<GameObject, WindowAnchor> windowsDic;

        /// <summary>
        /// A subclass that declares its own Awake must call this one, or windowsDic stays null and
        /// ShowPanel throws.
        /// </summary>
        protected void Awake()
        {
            FindWindowInChild();
            InitWindows();
        }
        
        private void FindWindowInChild()
        {
            // Find with a plain name looks only at direct children, so nested windows are not
            // picked up.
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

            if(leftWindow != null)
            {
                windowsDic.Add(leftWindow, WindowAnchor.Left);
            }

            if(rightWindow != null)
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

        //当子菜单界面关闭的时候执行
        protected virtual void OnPanelClose(bool isDestroy)
        {

        }

        //当子菜单界面打开的时候执行
        protected virtual void OnPanelOpen()
        {

        }

        /// <summary>
        /// 打开子菜单界面
        /// </summary>
        public void ShowPanel()
        {
            // The hook runs before the animation and even when there are no windows to animate.
            OnPanelOpen();

            if (windowsDic.Count == 0)
            {
                return;
            }

            PanelAnimationBase animation = new ChildMenuPanelAnimation(gameObject, windowsDic, TimeConst.ChildPanelAnimDuration);
            animation.PlayOpen();
        }

        /// <summary>
        /// 关闭子菜单界面
        /// </summary>
        public void HidePanel(bool destroyAfterAnimation = true)
        {
            // By default the panel is destroyed once the close animation completes; pass false to
            // keep it.
            OnPanelClose(destroyAfterAnimation);

            if (windowsDic.Count == 0)
            {
                return;
            }

            PanelAnimationBase animation = new ChildMenuPanelAnimation(gameObject, windowsDic, TimeConst.ChildPanelAnimDuration);
            animation.PlayClose(destroyAfterAnimation);
        }

    }
}
