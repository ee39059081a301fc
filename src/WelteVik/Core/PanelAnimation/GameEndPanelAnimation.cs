/*
 * Animates a game-end panel's edge-anchored windows the same way as ChildMenuPanelAnimation,
 * except that on close the left and right windows leave through the opposite side. On open each
 * window slides in from beyond its own edge while fading in; on close it slides away while fading
 * out. All tweens join one DOTween Sequence that plays in parallel on unscaled time. The panel is
 * destroyed on completion only when the close asks for it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace WelteVik.Core.PanelAnimation
{
    public class GameEndPanelAnimation : PanelAnimationBase
    {
        private Dictionary<GameObject, WindowAnchor> windowDic;
        //起始位置：东南西北
        private float sideStartRate = 1f;
        //结束位置：东南西北
        private float sideEndRate = 1f;

        /// <summary>
        /// Adds a CanvasGroup to any window without one, since the fades tween CanvasGroup alpha;
        /// duration defaults to 0.2 seconds.
        /// </summary>
        public GameEndPanelAnimation(GameObject panelGameObject, Dictionary<GameObject, WindowAnchor> dic, float time = 0.2f)
        {
            this.panel = panelGameObject;
            this.duration = time;
            this.windowDic = dic;

            foreach (KeyValuePair<GameObject, WindowAnchor> windowItem in windowDic)
            {
                //如果GameObject上没有添加CanvasGroup组件则添加新的CanvasGroup到GameObject上
                if (windowItem.Key.GetComponent<CanvasGroup>() == null)
                {
                    windowItem.Key.AddComponent<CanvasGroup>();
                }
            }
        }

        public override void PlayOpen()
        {
            // With no windows it logs and returns, so the panel is not activated.
            if (windowDic.Count <= 0)
            {
                Debug.Log("[SlideAnimation] PlayOpen() not execute, windowDic.Count <= 0");
                return;
            }

            // Activation comes before tweening, so the panel and each window are visible as they
            // animate.
            if (!panel.activeSelf)
                panel.SetActive(true);

            Sequence panelSequence = DOTween.Sequence();
            // Unscaled update keeps the animation running even when Time.timeScale is 0.
            panelSequence.SetUpdate(true);

            // Join starts each window's slide and fade together at the Sequence's start, so all
            // windows finish after one duration.
            foreach (KeyValuePair<GameObject, WindowAnchor> windowItem in windowDic)
            {
                if (!windowItem.Key.activeSelf)
                    windowItem.Key.SetActive(true);

                //移动动画
                panelSequence.Join(SlideWindow(windowItem.Key, windowItem.Value, true));
                //生成窗口淡入动画并加入Sequence
                panelSequence.Join(PlayWindowFadeIn(windowItem.Key));
            }
        }

        /// <summary>
        /// 生成窗口渐现动画
        /// </summary>
        private Tweener PlayWindowFadeIn(GameObject window)
        {
            // Resetting alpha to 0 makes every open fade in from fully transparent.
            CanvasGroup windowCanvasGroup = window.GetComponent<CanvasGroup>();
            //先将透明度设置为完全透明
            windowCanvasGroup.alpha = 0;
            //再通过动画由透明变为显示
            Tweener tweener = windowCanvasGroup.DOFade(1, duration).SetEase(Ease.OutCubic);

            return tweener;
        }

        /// <summary>
        /// 关闭打开动画
        /// </summary>
        public override void PlayClose(bool needDestroy)
        {
            // An empty map returns silently, skipping destruction even when needDestroy is true.
            if (windowDic.Count <= 0)
            {
                return;
            }

            Sequence panelSequence = DOTween.Sequence();
            panelSequence.SetUpdate(true);

            foreach (KeyValuePair<GameObject, WindowAnchor> windowItem in windowDic)
            {
                //生成窗口移动动画并加入Sequence
                panelSequence.Join(SlideWindow(windowItem.Key, windowItem.Value, false));

                //生成窗口淡出动画并加入Sequence
                panelSequence.Join(PlayWindowFadeOut(windowItem.Key));
            }

            // Destruction waits for the whole Sequence; otherwise the panel stays active with its
            // windows off-screen and transparent.
            if (needDestroy)
            {
                panelSequence.OnComplete(DestroyPanel);
            }
        }

        /// <summary>
        /// 生成窗口渐隐动画
        /// </summary>
        private Tweener PlayWindowFadeOut(GameObject window)
        {
            // Forcing alpha to 1 makes the fade-out always start from fully opaque.
            CanvasGroup windowCanvasGroup = window.GetComponent<CanvasGroup>();
            //通过动画由显示变为透明
            windowCanvasGroup.alpha = 1;
            Tweener tweener = windowCanvasGroup.DOFade(0, duration).SetEase(Ease.InCubic);

            return tweener;
        }

        /// <summary>
        /// 生成移动动画
        /// </summary>
        /// <param name="window">Window.</param>
        /// <param name="anchor">Anchor.</param>
        /// <param name="open">If set to <c>true</c> open.</param>
        private Tweener SlideWindow(GameObject window, WindowAnchor anchor, bool open)
        {
            RectTransform rectTransform = window.GetComponent<RectTransform>();
            Vector3 tempPos = Vector3.zero;

            //窗口移动从左边滑入屏幕(起始位置)
            if (open)
            {
                // sideStartRate is 1, so windows start one full width or height outside their
                // edge: a Right window 300 wide at y 50 starts at (300, 50).
                switch (anchor)
                {
                    case WindowAnchor.Left:
                        tempPos = new Vector2(-rectTransform.rect.width / sideStartRate, rectTransform.localPosition.y);
                        break;
                    case WindowAnchor.Right:
                        tempPos = new Vector2(rectTransform.rect.width / sideStartRate, rectTransform.localPosition.y);
                        break;
                    case WindowAnchor.Top:
                        tempPos = new Vector2(rectTransform.localPosition.x, rectTransform.rect.height / sideStartRate);
                        break;
                    case WindowAnchor.Bottom:
                        tempPos = new Vector2(rectTransform.localPosition.x, -rectTransform.rect.height / sideStartRate);
                        break;
                }
                rectTransform.anchoredPosition = tempPos;
            }

            //窗口移动从左边滑入屏幕(结束位置)
            Vector2 slideAmount = Vector2.zero;
            Ease easeType = Ease.Linear;
            // Opening lands on 0 along the slide axis and keeps the other coordinate, so that
            // Right window ends at (0, 50).
            if (open)
            {
                switch (anchor)
                {
                    case WindowAnchor.Left:
                        slideAmount = new Vector2(0, rectTransform.localPosition.y);// -->
                        break;
                    case WindowAnchor.Right:
                        slideAmount = new Vector2(0, rectTransform.localPosition.y);// <--
                        break;
                    case WindowAnchor.Top:
                        slideAmount = new Vector2(rectTransform.localPosition.x, 0);// ↓
                        break;
                    case WindowAnchor.Bottom:
                        slideAmount = new Vector2(rectTransform.localPosition.x, 0);// ↑
                        break;
                }
                easeType = Ease.OutCubic;//弹出屏幕动画效果
            }
            //窗口移动从屏幕关闭(结束位置)
            else
            {
                // On close the horizontal directions are swapped: a Left window 300 wide at y 50
                // goes to (300, 50) and a Right one to (-300, 50), while Top and Bottom exit
                // through their own edge.
                switch (anchor)
                {
                    case WindowAnchor.Left:
                        slideAmount = new Vector2(rectTransform.rect.width / sideEndRate, rectTransform.localPosition.y);// -->
                        break;
                    case WindowAnchor.Right:
                        slideAmount = new Vector2(-rectTransform.rect.width / sideEndRate, rectTransform.localPosition.y);// <--
                        break;
                    case WindowAnchor.Top:
                        slideAmount = new Vector2(rectTransform.localPosition.x, rectTransform.rect.height / sideEndRate);// ↑
                        break;
                    case WindowAnchor.Bottom:
                        slideAmount = new Vector2(rectTransform.localPosition.x, -rectTransform.rect.height / sideEndRate);// ↓
                        break;
                }
                easeType = Ease.OutCubic;//收回屏幕动画效果   
            }

            // Slides ease with OutCubic in both directions; the Linear default applies only to an
            // anchor value outside the four cases.
            Tweener tweener = rectTransform.DOAnchorPos(slideAmount, duration).SetEase(easeType);

            return tweener;
        }
    }
}
