/*
 * Collects named child windows once in Awake and keys each by the screen edge it belongs to.
 * ShowPanel and HidePanel first run the subclass hook, OnPanelOpen or OnPanelClose, and then pass
 * that shared map to a new GameEndPanelAnimation on every call. A panel with none of these
 * children ignores both calls, so it is neither shown nor destroyed.
 */
using System.Collections.Generic;
using WelteVik.Core.PanelAnimation;
using WelteVik.Core.Resource;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Core.Panel
{
    /// <summary>
    /// Finds up to four edge-anchored child windows and slides them all in or out together; it adds
    /// no backdrop of its own, since nothing calls InitPanelMask.
    /// </summary>
    public class GameEndPanelBase : MonoBehaviour, IPanel
    {
        private GameObject leftWindow;
        private GameObject rightWindow;
        private GameObject topWindow;
        private GameObject bottomWindow;

        /// <summary>
        /// Filled once by InitWindows during Awake and then shared by reference with every
        /// animation object; it holds zero to four entries.
        /// </summary>
        private Dictionary<GameObject, WindowAnchor> windowsDic;
        private GameObject panelMask;
        private UnityEngine.UI.Button maskButton;


        protected void Awake()
        {
            // FindWindowInChild must run first, because InitWindows only adds the windows it has
            // already stored in the four fields.
            FindWindowInChild();
            InitWindows();
        }

        private void FindWindowInChild()
        {
            // transform.Find with a plain name looks only at direct children, so a window nested
            // deeper is not picked up and its field stays null.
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

        private void InitPanelMask()
        {
            Singleton<ResourcesManager>.Instance.LoadAsset(
                "Prefabs/UIModule/_Common/PanelMask",
                go =>
                {
                    panelMask = Instantiate(go);
                    panelMask.transform.SetParent(transform, false);
                    panelMask.transform.SetAsFirstSibling();
                    maskButton = panelMask.GetComponent<Button>();
                    maskButton.onClick.AddListener(OnCloseClick);
                    Destroy(maskButton);
                }, false, true);

        }

        private void OnCloseClick()
        {
            OnPanelClose();
            HidePanel(true);
        }

        protected virtual void OnPanelClose()
        {
        }


        protected virtual void OnPanelOpen()
        {

        }

        /// <summary>
        /// 隐藏面板
        /// </summary>
        /// <param name="destroyAfterAnimation"></param>
        public void HidePanel(bool destroyAfterAnimation = true)
        {
            // With no windows found, this returns before the hook and the animation, so the panel
            // is left as it is even when destroyAfterAnimation is true.
            if (windowsDic.Count == 0)
            {
                return;
            }

            OnPanelClose();

            // The destroy flag goes to the animation's PlayClose unchanged, and the animation
            // decides whether the panel is destroyed at the end.
            PanelAnimationBase anim = new GameEndPanelAnimation(gameObject, windowsDic);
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

            OnPanelOpen();

            // Open passes 0.2 seconds explicitly, while close relies on the animation
            // constructor's own default.
            PanelAnimationBase anim = new GameEndPanelAnimation(gameObject, windowsDic, 0.2f);
            anim.PlayOpen();
        }
    }
}
