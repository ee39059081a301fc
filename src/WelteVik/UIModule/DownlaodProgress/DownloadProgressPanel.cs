/*
 * Shows a fading progress bar for one WWW request. ShowProgress resets the bar and fades it in,
 * then a coroutine copies the request's progress into the fill each frame and fades the bar out
 * when the request is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG;
using DG.Tweening;
using WelteVik.Core.Const;
using WelteVik.Core.Panel;

namespace WelteVik.UIModule.DownlaodProgress
{
    public class DownloadProgressPanel : MiddlePanelBase
    {
        [SerializeField]
        private CanvasGroup ProgressCanvasGroup;

        [SerializeField]
        private Image progressFillImage;

        public DownloadProgressPanel() { }

        private void Awake()
        {
            // Set before base.Awake() runs; the panel also starts fully transparent.
            ShowPanelMask = false;
            ActiveMaskCloseButton = false;
            base.Awake();

            ProgressCanvasGroup.alpha = 0.0f;
        }

        private void Start()
        {
            HideProgress();
        }

        public void ShowProgress(WWW www)
        {
            progressFillImage.fillAmount = 0.0f;
            ProgressCanvasGroup.alpha = 0.0f;
            ProgressCanvasGroup.DOFade(1.0f, TimeConst.DownloadProgressFadeInDuration);

            // Stops any tracker left from an earlier request so only one coroutine writes the
            // fill.
            StopAllCoroutines();
            StartCoroutine(UpdateProgressBar(www));
        }

        private IEnumerator UpdateProgressBar(WWW www)
        {
            while (!www.isDone)
            {
                UpdateProgress(www.progress);
                yield return new WaitForEndOfFrame();
            }
            HideProgress();
        }
         
        public void UpdateProgress(float fillAmount)
        {
            progressFillImage.fillAmount = fillAmount;
        }

        public void HideProgress()
        {
            // Fades out in 0.2 seconds; the fill keeps its last value until the next ShowProgress
            // resets it to 0.
            ProgressCanvasGroup.DOFade(0.0f, 0.2f);
        }
    }
}
