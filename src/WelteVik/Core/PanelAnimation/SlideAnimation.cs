/*
 * Animates a map of windows keyed by screen edge. On open, each window snaps a quarter of its
 * width or height past its edge and slides back to 0 on that axis while fading in; on close, it
 * slides back out to that same quarter offset while fading out. Every tween, including an optional
 * mask fade, is joined into one DOTween Sequence, so all run together for one duration. Close
 * fades use InCubic easing while slides always use OutCubic, and PlayClose can destroy the panel
 * when the sequence ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using WelteVik.Core.Const;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Core.PanelAnimation
{
    public class SlideAnimation : PanelAnimationBase
    {
        private GameObject panelMask;
        private Dictionary<GameObject, WindowAnchor> windowDic;

        /// <summary>
        /// Divisor 4: a 400-wide Right window opens from x = 400 / 4 = 100 and closes back to x =
        /// 100.
        /// </summary>
        private float sideStartRate = 4;
        private float sideEndRate = 4;

        /// <summary>
        ///  初始化
        /// </summary>
        /// <param name="panelGameObject"></param>
        /// <param name="dic"></param>
        /// <param name="mask"></param>
        /// <param name="time"></param>
        public SlideAnimation(GameObject panelGameObject, Dictionary<GameObject, WindowAnchor> dic, GameObject mask, float time = 0.2f)
        {
            panel = panelGameObject;
            // One duration, 0.2 seconds by default, is used by every tween, so the joined sequence
            // also lasts that long.
            duration = time;
            windowDic = dic;
            panelMask = mask;

            // Ensures the CanvasGroup that PlayWindowFadeIn and PlayWindowFadeOut look up is
            // present; it remains on the window afterwards.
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
            // Without windows, nothing is activated or tweened and only a log line is written.
            if (windowDic.Count <= 0)
            {
                Debug.Log("[SlideAnimation] PlayOpen() not execute, windowDic.Count <= 0");
                return;
            }

            // The panel and windows are activated first so the animation is visible; objects that
            // are already active are not set again.
            if (!panel.activeSelf)
            {
                panel.SetActive(true);
            }

            // Joined tweens all start at time zero of the sequence.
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
            // The fade starts from the hide colour and only alpha is tweened, so the RGB stays
            // that of PanelMaskHideColor.
            panelMask.GetComponent<Image>().color = ColorConst.PanelMaskHideColor;
            Tweener tween = panelMask.GetComponent<Image>().DOFade(ColorConst.PanelMaskShowColor.a, duration).SetEase(Ease.OutCubic);
            return tween;
        }

        private Tweener PlayWindowFadeIn(GameObject window)
        {
            var canvasGroup = window.GetComponent<CanvasGroup>();
            // Full transparency is forced before fading, so each open looks the same whatever
            // alpha the window had.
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
            // This returns without building a sequence, so the panel is not destroyed even if
            // needDestroy is true.
            if (windowDic.Count <= 0)
            {
                return;
            }

            Sequence seq = DOTween.Sequence();

            foreach (var item in windowDic)
            {
                // Windows are not snapped on close; each slides out from its current anchored
                // position.
                seq.Join(SlideWindow(item.Key, item.Value, false));
                seq.Join(PlayWindowFadeOut(item.Key));
            }

            if (panelMask != null)
            {
                seq.Join(FadeOutMask());
            }

            // Without the flag, the panel stays active with its windows moved out and at alpha 0.
            if (needDestroy)
            {
                seq.OnComplete(DestroyPanel);
            }
        }

        private Tweener FadeOutMask()
        {
            panelMask.GetComponent<Image>().color = ColorConst.PanelMaskShowColor;
            // InCubic, unlike the OutCubic open fade, keeps most of the mask's alpha through the
            // first half of the duration.
            Tweener tween = panelMask.GetComponent<Image>().DOFade(0, duration).SetEase(Ease.InCubic);
            return tween;
        }

        private Tweener PlayWindowFadeOut(GameObject window)
        {
            var canvasGroup = window.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1;
            Tweener tween = canvasGroup.DOFade(0, duration).SetEase(Ease.InCubic);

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
            // The window needs a RectTransform, which UI objects carry.
            var rect = window.GetComponent<RectTransform>();
            Vector3 startPosition = Vector3.zero;

            // Only opening snaps to the start point. The signs put Left and Bottom windows at
            // negative offsets and Right and Top windows at positive ones.
            if (open)
            {
                switch (anchor)
                {
                    case WindowAnchor.Left:
                        startPosition = new Vector2(-rect.rect.width / sideStartRate, rect.localPosition.y);
                        break;
                    case WindowAnchor.Right:
                        startPosition = new Vector2(rect.rect.width / sideStartRate, rect.localPosition.y);
                        break;
                    case WindowAnchor.Top:
                        // For a 200-tall Top window, the start is (x, 50), with x taken from
                        // localPosition.x.
                        startPosition = new Vector2(rect.localPosition.x, rect.rect.height / sideStartRate);
                        break;
                    case WindowAnchor.Bottom:
                        startPosition = new Vector2(rect.localPosition.x, -rect.rect.height / sideStartRate);
                        break;
                }
                rect.anchoredPosition = startPosition;
            }

            // Targets change only the slide axis; the other axis is copied from localPosition.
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
                // Both rates are 4, so the close target equals the open start point.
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

            // The tween moves anchoredPosition from its current value, which on open is the
            // snapped start.
            var tween = rect.DOAnchorPos(targetPosition, duration).SetEase(easeType);

            return tween;
        }

    }
}
