using System.Collections.Generic;
using DG.Tweening;
using WelteVik.Core.Const;
using WelteVik.Core.Resource;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Core.PanelAnimation
{
    /// <summary>
    /// 底部窗口的动画
    /// </summary>
    public class GameEndPanelAnimation : PanelAnimationBase
    {
        private Dictionary<GameObject, WindowAnchor> windowDic;
        private float sideStartRate = 6;
        private float sideEndRate = 6;

        /// <summary>
        ///  初始化
        /// </summary>
        /// <param name="panelGameObject"></param>
        /// <param name="dic"></param>
        /// <param name="time"></param>
        public GameEndPanelAnimation(GameObject panelGameObject, Dictionary<GameObject, WindowAnchor> dic, float time = 0.2f)
        {
            panel = panelGameObject;
            duration = time;
            windowDic = dic;

            // Each window is given a CanvasGroup if it lacks one, because the alpha fades depend
            // on it.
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
            if (windowDic.Count <= 0)
            {
                Debug.Log("[MainMenuBottomWindowAnim] PlayOpen() not execute, windowDic.Count <= 0");
                return;
            }

            if (!panel.activeSelf)
            {
                panel.SetActive(true);
            }

            // The slide and fade of every window are joined so they run in parallel over one
            // duration.
            Sequence seq = DOTween.Sequence();
            foreach (var item in windowDic)
            {
                if (!item.Key.activeSelf)
                {
                    item.Key.SetActive(true);
                }
                seq.Join(SlideWindow(item.Key, item.Value, true));
                seq.Join(PlayWindowFadeOut(item.Key));
            }
        }

        private Tweener PlayWindowFadeOut(GameObject window)
        {
            var canvasGroup = window.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            // Linear easing here, where the main-menu and slide variants use cubic eases.
            Tweener tween = canvasGroup.DOFade(1, duration).SetEase(Ease.Linear);

            return tween;
        }

        /// <summary>
        /// 播放窗口关闭的动画
        /// </summary>
        /// <param name="needDestroy">动画结束是否销毁当前面板</param>
        public override void PlayClose(bool needDestroy)
        {
            if (windowDic.Count <= 0)
            {
                return;
            }

            Sequence seq = DOTween.Sequence();

            foreach (var item in windowDic)
            {
                seq.Join(SlideWindow(item.Key, item.Value, false));
                seq.Join(PlayWindowFadeIn(item.Key));
            }

            // Destruction happens only after every joined tween has finished.
            if (needDestroy)
            {
                seq.OnComplete(DestroyPanel);
            }
        }

        private Tweener PlayWindowFadeIn(GameObject window)
        {
            var canvasGroup = window.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1;
            Tweener tween = canvasGroup.DOFade(0, duration).SetEase(Ease.Linear);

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
            var rect = window.GetComponent<RectTransform>();
            Vector3 startPosition = Vector3.zero;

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
                        startPosition = new Vector2(rect.localPosition.x, rect.rect.height / sideStartRate);
                        break;
                    case WindowAnchor.Bottom:
                        startPosition = new Vector2(rect.localPosition.x, -rect.rect.height / sideStartRate);
                        break;
                }
                // Moves the window to its start offset in the same frame before the open tween
                // starts.
                rect.anchoredPosition = startPosition;
            }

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
                easeType = Ease.Linear;
            }
            else
            {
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
                easeType = Ease.Linear;
            }

            var tween = rect.DOAnchorPos(targetPosition, duration)
                 .SetEase(easeType);

            return tween;
        }
    }
}
