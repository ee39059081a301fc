/*
 * Animates a set of edge-anchored windows together. Each window slides between its resting
 * anchored position and a point offset by a sixth of its width or height while its CanvasGroup
 * alpha fades, and an optional mask fades its alpha alongside. PlayOpen and PlayClose each build
 * one DOTween Sequence in which every tween is joined, so all tweens start at once and run for the
 * same duration. The constructor makes sure every window has the CanvasGroup the fades need, and
 * PlayClose can destroy the panel when the sequence completes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Const;

namespace WelteVik.Core.PanelAnimation
{
    /// <summary>
    /// 底部窗口的动画
    /// </summary>
    public class MainMenuModulePanelAnimation : PanelAnimationBase
    {
        /// <summary>
        /// Optional; a null mask only drops the mask fade from both sequences.
        /// </summary>
        private GameObject panelMask;
        private Dictionary<GameObject, WindowAnchor> windowDic;

        /// <summary>
        /// Divisors for the slide distance. A 600-wide Left window starts its open at x = -600 / 6
        /// = -100 and ends its close at the same -100.
        /// </summary>
        private float sideStartRate = 6;
        private float sideEndRate = 6;

        /// <summary>
        ///  初始化
        /// </summary>
        /// <param name="panelGameObject"></param>
        /// <param name="dic"></param>
        /// <param name="mask"></param>
        /// <param name="time"></param>
        public MainMenuModulePanelAnimation(GameObject panelGameObject, Dictionary<GameObject, WindowAnchor> dic, GameObject mask, float time = 0.2f)
        {
            panel = panelGameObject;
            // One duration is shared by every slide and fade in this class, so a whole sequence
            // lasts one duration, 0.2 seconds by default.
            duration = time;
            windowDic = dic;
            panelMask = mask;

            // Adding the CanvasGroup here lets the fade methods call GetComponent without a null
            // check; the component stays on the window afterwards.
            foreach (var item in windowDic)
            {
                if (item.Key.GetComponent<CanvasGroup>() == null)
                {
                    item.Key.AddComponent<CanvasGroup>();
                }
            }
        }


        /// <summary>
        /// 播放窗口打开的动画
        /// </summary>
        public override void PlayOpen()
        {
            // An empty map logs and returns before activating anything, so the panel keeps its
            // current state.
            if (windowDic.Count <= 0)
            {
                Debug.Log("[MainMenuBottomWindowAnim] PlayOpen() not execute, windowDic.Count <= 0");
                return;
            }

            // The panel and each window are activated before the tweens are built so the result
            // can be seen; objects that are already active are not set again.
            if (!panel.activeSelf)
            {
                panel.SetActive(true);
            }

            // Join places each tween at the start of the sequence, so windows, fades and mask all
            // move together rather than one after another.
            Sequence seq = DOTween.Sequence();
            foreach (var item in windowDic)
            {
                if (!item.Key.activeSelf)
                {
                    item.Key.SetActive(true);
                }
                seq.Join(SlideWindow(item.Key, item.Value, true));
                seq.Join(PlayWindowFadeIn(item.Key));
            }

            if (panelMask != null)
            {
                seq.Join(FadeInMask());
            }
        }

        
        private Tweener FadeInMask()
        {
            // DOFade changes only alpha, so the mask's RGB comes from PanelMaskHideColor and only
            // its alpha rises to that of PanelMaskShowColor.
            panelMask.GetComponent<Image>().color = ColorConst.PanelMaskHideColor;
            Tweener tween = panelMask.GetComponent<Image>().DOFade(ColorConst.PanelMaskShowColor.a, duration).SetEase(Ease.OutCubic);
            return tween;
        }

        /// <summary>
        /// Fades the window in, from alpha 0 up to 1.
        /// </summary>
        private Tweener PlayWindowFadeIn(GameObject window)
        {
            var canvasGroup = window.GetComponent<CanvasGroup>();
            // Setting alpha first makes every open start fully transparent, whatever alpha the
            // window had before.
            canvasGroup.alpha = 0;
            Tweener tween = canvasGroup.DOFade(1, duration).SetEase(Ease.OutCubic);

            return tween;
        }

        /// <summary>
        /// 播放窗口关闭的动画
        /// </summary>
        /// <param name="needDestroy">动画结束是否销毁当前面板</param>
        public override void PlayClose(bool needDestroy)
        {
            // Without windows, no sequence is built and so nothing is destroyed, even when
            // needDestroy is true.
            if (windowDic.Count <= 0)
            {
                return;
            }

            Sequence seq = DOTween.Sequence();

            foreach (var item in windowDic)
            {
                // Close does not reset the windows first; each slides from wherever it currently
                // is to its off-edge point.
                seq.Join(SlideWindow(item.Key, item.Value, false));
                seq.Join(PlayWindowFadeOut(item.Key));
            }

            if (panelMask != null)
            {
                seq.Join(FadeOutMask());
            }

            // When needDestroy is false, the panel stays active with its windows transparent and
            // moved out.
            if (needDestroy)
            {
                // DestroyPanel runs from OnComplete, that is after every joined tween has
                // finished.
                seq.OnComplete(DestroyPanel);
            }
        }

        private Tweener FadeOutMask()
        {
            // The mask jumps to the full show colour before its alpha fades to 0.
            panelMask.GetComponent<Image>().color = ColorConst.PanelMaskShowColor;
            Tweener tween = panelMask.GetComponent<Image>().DOFade(0, duration).SetEase(Ease.OutCubic);
            return tween;
        }

        /// <summary>
        /// Fades the window out, from alpha 1 down to 0.
        /// </summary>
        private Tweener PlayWindowFadeOut(GameObject window)
        {
            var canvasGroup = window.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1;
            Tweener tween = canvasGroup.DOFade(0, duration).SetEase(Ease.OutCubic);

            return tween;
        }

        /// <summary>
        /// 播放窗口滑动动画
        /// </summary>
        /// <param name="window">窗口</param>
        /// <param name="anchor">窗口枚举类型，通过该枚举类型确定动画滑动的方向</param>
        /// <param name="open">是否是开</param>
        /// <returns></returns>
        private Tweener SlideWindow(GameObject window, WindowAnchor anchor, bool open)
        {
            // The window needs a RectTransform, which every UI element carries.
            var rect = window.GetComponent<RectTransform>();
            Vector3 startPosition = Vector3.zero;

            // Only opening snaps the window to its start point. The offset sign pushes Left and
            // Bottom windows toward negative coordinates and Right and Top windows toward positive
            // ones.
            if (open)
            {
                switch (anchor)
                {
                    case WindowAnchor.Left:
                        // For example, a width of 600 gives a start of (-100, y), where y is the
                        // window's current localPosition.y.
                        startPosition = new Vector2(-rect.rect.width / sideStartRate, rect.localPosition.y);
                        break;
                    case WindowAnchor.Right:
                        startPosition = new Vector2(rect.rect.width / sideStartRate, rect.localPosition.y);
                        break;
                    case WindowAnchor.Top:
                        startPosition = new Vector2(rect.localPosition.x, rect.rect.height / sideStartRate);
                        break;
                    case WindowAnchor.Bottom:
                        startPosition = new Vector2(rect.localPosition.x, -rect.rect.height / sideStartRate);
                        break;
                }
                rect.anchoredPosition = startPosition;
            }

            // The target sets only the axis the window slides along to 0 and takes the other axis
            // from localPosition.
            Vector2 targetPosition = Vector2.zero;
            Ease easeType = Ease.Linear;
            if (open)
            {
                switch (anchor)
                {
                    case WindowAnchor.Left:
                        targetPosition = new Vector2(0, rect.localPosition.y);
                        break;
                    case WindowAnchor.Right:
                        targetPosition = new Vector2(0, rect.localPosition.y);
                        break;
                    case WindowAnchor.Top:
                        targetPosition = new Vector2(rect.localPosition.x, 0);
                        break;
                    case WindowAnchor.Bottom:
                        targetPosition = new Vector2(rect.localPosition.x, 0);
                        break;
                }
                easeType = Ease.OutCubic;
            }
            else
            {
                // Closing targets the same off-edge point that opening starts from, because both
                // rates are 6; for a 300-tall Bottom window that is y = -50.
                switch (anchor)
                {
                    case WindowAnchor.Left:
                        targetPosition = new Vector2(-rect.rect.width / sideEndRate, rect.localPosition.y);
                        break;
                    case WindowAnchor.Right:
                        targetPosition = new Vector2(rect.rect.width / sideEndRate, rect.localPosition.y);
                        break;
                    case WindowAnchor.Top:
                        targetPosition = new Vector2(rect.localPosition.x, rect.rect.height / sideEndRate);
                        break;
                    case WindowAnchor.Bottom:
                        targetPosition = new Vector2(rect.localPosition.x, -rect.rect.height / sideEndRate);
                        break;
                }
                easeType = Ease.OutCubic;
            }

            // The tween moves anchoredPosition, the same property the start snap wrote, over the
            // shared duration.
            var tween = rect.DOAnchorPos(targetPosition, duration)
                 .SetEase(easeType);

            return tween;
        }


    }
}
