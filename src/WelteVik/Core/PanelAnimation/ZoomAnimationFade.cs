/*
 * Opens and closes a single window by scaling it and fading its CanvasGroup, with an optional mask
 * whose alpha fades in parallel. PlayOpen and PlayClose each build one DOTween Sequence of joined
 * tweens, so the mask and the window start together. The window and the mask each have their own
 * duration, and the sequence ends with the longer one. The window must already carry a
 * CanvasGroup, and PlayClose can destroy the panel on completion.
 */
using DG.Tweening;
using WelteVik.Core.Const;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Core.PanelAnimation
{
    public class ZoomAnimationFade : PanelAnimationBase
    {
        private GameObject panelMask;

        // 用来进行放大动画的窗口
        private GameObject zoomWindow;

        //动画时间
        private float panelMaskTime;
        /// <summary>
        /// With the defaults, the window takes 0.2 seconds and the mask 0.15, so the mask finishes
        /// 0.05 seconds early and the sequence, along with any OnComplete, ends at 0.2 seconds.
        /// </summary>
        private float zoomWindowTime;

        public ZoomAnimationFade(
            GameObject panelGameObject,
            GameObject window,
            GameObject panelMask,
            float zoomWindowTimeElapse = 0.2f,
            float panelMaskFadeTimeElapse = 0.15f)
        {
            panel = panelGameObject;
            zoomWindow = window;

            this.panelMask = panelMask;

            zoomWindowTime = zoomWindowTimeElapse;
            panelMaskTime = panelMaskFadeTimeElapse;
        }

        #region 动画_打开 + 关闭

        public override void PlayOpen()
        {
            // Only the panel is activated; the window inside must already be active to be seen.
            if (!panel.activeSelf)
            {
                panel.SetActive(true);
            }

            Sequence seq = DOTween.Sequence();

            if (panelMask != null)
            {
                seq.Join(FadeInPanel());
            }

            // Open goes from a scale of 0.8 to 1.
            seq.Join(ZoomPanel(Vector3.one));
            seq.Join(PlayZoomWindowFadeIn());

        }

        private Tween FadeInPanel()
        {
            // Only alpha is tweened, so the mask keeps the RGB of PanelMaskHideColor.
            panelMask.GetComponent<Image>().color = ColorConst.PanelMaskHideColor;
            // No ease is set on the mask fades, so DOTween's default ease applies to them.
            Tween tween = panelMask.GetComponent<Image>().DOFade(ColorConst.PanelMaskShowColor.a, panelMaskTime);
            return tween;
        }

        private Tween ZoomPanel(Vector3 toSize)
        {
            zoomWindow.transform.localScale = Vector3.one * 0.8f;
            // Each call first forces the scale to 0.8, then tweens linearly over the window
            // duration.
            Tween tween = zoomWindow.transform.DOScale(toSize, zoomWindowTime).SetEase(Ease.Linear);
            return tween;
        }

        private Tween PlayZoomWindowFadeIn()
        {
            // The CanvasGroup is only looked up here, never added, so the window must already have
            // one.
            var canvasGroup = zoomWindow.GetComponent<CanvasGroup>();

            //设置到全透明
            canvasGroup.alpha = 0;

            //然后设为完全显示
            Tweener tween = canvasGroup.DOFade(1, zoomWindowTime).SetEase(Ease.Linear);

            return tween;
        }

        /// <summary>
        /// 面板结束需要销毁自身
        /// </summary>
        /// <param name="destroyAfterAnimation"></param>
        public override void PlayClose(bool destroyAfterAnimation)
        {
            Sequence seq = DOTween.Sequence();

            if (panelMask != null)
            {
                seq.Join(FadeOutPanel());
            }

            seq.Join(ZoomPanel(Vector3.one));
            seq.Join(PlayZoomWindowFadeOut());

            // Without the flag, the panel stays active with the window at alpha 0.
            if (destroyAfterAnimation)
            {
                seq.OnComplete(DestroyPanel);
            }
        }

        private Tween FadeOutPanel()
        {
            // The mask snaps to the show colour, then its alpha fades to 0 over the mask duration.
            panelMask.GetComponent<Image>().color = ColorConst.PanelMaskShowColor;
            Tween tween = panelMask.GetComponent<Image>().DOFade(0, panelMaskTime);
            return tween;
        }

        private Tween PlayZoomWindowFadeOut()
        {
            var canvasGroup = zoomWindow.GetComponent<CanvasGroup>();

            canvasGroup.alpha = 1;

            //将当前添加的FadeGroup，设为渐出
            Tweener tween = canvasGroup.DOFade(0, zoomWindowTime).SetEase(Ease.Linear);

            return tween;
        }

        #endregion
    }
}
