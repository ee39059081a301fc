/*
 * Loading screen whose bar creeps up until it is told the load is done, then quickly completes,
 * fades out and destroys its own GameObject. UpdateFill starts in Start, and CanDisappear is the
 * only signal that moves it into its second phase.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Const;

namespace WelteVik.UIModule.Loading
{
    public class LoadingCanvas : MonoBehaviour
    {
        public Image fillImage;
        private bool canDisappear;

        private float desiredLoadTime = 0.5f;
        private float maxLoadTime = 5;

        public LoadingCanvas() { }

        private void Awake()
        {
            fillImage.fillAmount = 0.0f;
        }

        private void Start()
        {
            StartCoroutine(UpdateFill());
        }

        private IEnumerator UpdateFill()
        {
            float fillAmount = 0;
            while (!canDisappear)
            {
                // Adds 1/5 per second, so the bar is full after 5 seconds; fillAmount keeps
                // growing past 1, but Image.fillAmount is clamped to the 0 to 1 range.
                fillAmount += 1 / maxLoadTime * Time.deltaTime;
                fillImage.fillAmount = fillAmount;
                yield return new WaitForEndOfFrame();
            }

            bool finishFill = false;
            while (!finishFill)
            {
                // Adds 2 per second. For example, a fill of 0.4 (2 seconds into the first phase)
                // reaches 1 in 0.3 seconds; if the fill is already at 1, one pass ends the loop.
                fillAmount += 1 / desiredLoadTime * Time.deltaTime;
                fillImage.fillAmount = fillAmount;
                if (fillAmount >= 1.0f)
                {
                    finishFill = true;
                }
                yield return new WaitForEndOfFrame();
            }

            FadeLoadingCanvas();
        }

        public void CanDisappear()
        {
            canDisappear = true;
        }

        private void FadeLoadingCanvas()
        {
            var tween = GetComponent<CanvasGroup>().DOFade(0.0f, TimeConst.LoadingCanvasFadeDuration);
            // The canvas is destroyed only after the fade has finished.
            tween.OnComplete(DestroyLoadingCanvas);
            tween.SetEase(Ease.OutCubic);
        }

        private void DestroyLoadingCanvas()
        {
            Destroy(gameObject);
        }
    }
}
