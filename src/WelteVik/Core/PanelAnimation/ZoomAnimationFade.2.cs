using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Core.PanelAnimation
{
    /// <summary>
    /// Window animation that plays zoom and fade together, with an optional mask that fades and
    /// animates a blur material alongside the window.
    /// </summary>
    public class ZoomAnimationFade : PanelAnimationBase
    {
        private GameObject panelMask;
        private GameObject window;
        private CanvasGroup canvasGroup;
        private CanvasGroup canvasGroupMask;
        private float startScale = 0.85f;
        private float endScale = 0.85f;
        private Ease openEase = Ease.OutCubic;
        private Ease closeEase = Ease.OutCubic;

        /// <summary>
        /// A CanvasGroup is added to the window and mask only when missing, so the fade tweens
        /// below always find one on each.
        /// </summary>
        public ZoomAnimationFade(GameObject panelGameObject, GameObject windowGameObject, GameObject blackMask,
            float time = 0.15f)
        {
            panel = panelGameObject;
            window = windowGameObject;
            panelMask = blackMask;
            duration = time;
            if (!window.GetComponent<CanvasGroup>())
            {
                canvasGroup = window.AddComponent<CanvasGroup>();
            }

            if (panelMask != null && !panelMask.GetComponent<CanvasGroup>())
            {
                canvasGroupMask = panelMask.AddComponent<CanvasGroup>();
            }
        }

        public override void PlayOpen()
        {
            if (window == null)
            {
                Debug.Log("[ZoomAnimation] : window == null");
                return;
            }

            // Activating the panel first matters because tweens on an inactive object would run
            // with nothing visible.
            if (!panel.activeSelf)
            {
                panel.SetActive(true);
            }

            // Zoom, fade, mask fade and blur all start in the same frame and share the same
            // duration, so they read as one motion.
            PlayWindowZoomOut();
            PlayWindowFadeOut();
            if (panelMask != null)
            {
                PlayMaskFadeOut();
                DoMaskBlur();
            }
        }

        /// <summary>
        /// Opens from 0.85 scale up to 1; the scale is reset first so a reopen never starts from a
        /// half-finished close.
        /// </summary>
        private Tweener PlayWindowZoomOut()
        {
            var rect = window.GetComponent<RectTransform>();
            rect.localScale = Vector3.one * startScale;
            var tweener = rect.DOScale(Vector3.one, duration);
            tweener.SetEase(openEase);
            return tweener;
        }

        /// <summary>
        /// Alpha is forced to 0 before fading so the open always starts fully transparent.
        /// </summary>
        private Tweener PlayWindowFadeOut()
        {
            canvasGroup = window.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            var tweener = canvasGroup.DOFade(1, duration);
            tweener.SetEase(openEase);
            return tweener;
        }

        private Tweener PlayMaskFadeOut()
        {
            canvasGroupMask = panelMask.GetComponent<CanvasGroup>();
            canvasGroupMask.alpha = 0;
            Tweener tweener = canvasGroupMask.DOFade(1, duration);
            tweener.SetEase(openEase);
            return tweener;
        }

        /// <summary>
        /// Blur size animates 0 to 4 over a fixed 0.15 seconds, independent of the duration passed
        /// to the constructor.
        /// </summary>
        private void DoMaskBlur()
        {
            Tweener tween = DOVirtual.Float(0, 4, 0.15f, UpdateBlurSize);
            tween.SetEase(openEase);
        }

        /// <summary>
        /// All close tweens are joined so they run in parallel; with needDestroy the panel is
        /// destroyed only after the longest one ends.
        /// </summary>
        public override void PlayClose(bool needDestroy)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Join(PlayWindowFadeIn());
            sequence.Join(PlayWindowZoomIn());
            if (panelMask != null)
            {
                sequence.Join(PlayMaskFadeIn());
                sequence.Join(CancelMaskBlur());
            }

            if (needDestroy)
            {
                sequence.OnComplete(DestroyPanel);
            }
        }

        /// <summary>
        /// Shrinks from 1 back to 0.85 while fading, the reverse of the open zoom.
        /// </summary>
        private Tweener PlayWindowZoomIn()
        {
            var rect = window.GetComponent<RectTransform>();
            rect.localScale = Vector3.one;
            var tweener = rect.DOScale((Vector3.one * endScale), duration);
            tweener.SetEase(closeEase);
            return tweener;
        }

        private Tweener PlayWindowFadeIn()
        {
            canvasGroup = window.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1;
            var tweener = canvasGroup.DOFade(0, duration);
            tweener.SetEase(closeEase);
            return tweener;
        }

        private Tweener PlayMaskFadeIn()
        {
            canvasGroupMask = panelMask.GetComponent<CanvasGroup>();
            canvasGroupMask.alpha = 1;
            Tweener tweener = canvasGroupMask.DOFade(0, duration);
            tweener.SetEase(closeEase);
            return tweener;
        }

        private Tweener CancelMaskBlur()
        {
            Tweener tween = DOVirtual.Float(4, 0, 0.15f, UpdateBlurSize);
            tween.SetEase(closeEase);
            return tween;
        }

        /// <summary>
        /// Drives the "_Size" property on the material of the mask's first child Image.
        /// </summary>
        private void UpdateBlurSize(float size)
        {
            if (panelMask.transform.GetChild(0) == null)
            {
                return;
            }

            var image = panelMask.transform.GetChild(0).GetComponent<Image>();
            image.material.SetFloat("_Size", size);
        }
    }
}
