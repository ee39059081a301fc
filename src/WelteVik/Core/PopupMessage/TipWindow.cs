/*
 * A short-lived tip that fades in, stays, fades out and then destroys its own GameObject. The tip
 * is placed under a top, middle or bottom anchor. Each ShowTip call builds a new DOTween sequence
 * for the fade.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Event;

namespace WelteVik.Core.PopupMessage
{
    public class TipWindow : MonoBehaviour
    {
        [Header("文字")] public Text tipText;

        [Header("CanvasGroup")] public CanvasGroup group;

        private Sequence sequence;

        public Transform topTipPos;
        public Transform middleTipPos;
        public Transform bottomTipPos;
        public Transform background;

        private float _duration;

        private void Awake()
        {
        }

        public void ShowTip(string message, TipPosition pos, float duration)
        {
            _duration = duration;
            UpdateTipPos(pos);
            tipText.text = message;
            // Starting from alpha 0 makes the fade-in begin from invisible.
            group.alpha = 0;
            // Timeline: 0.3 s fade in with OutCubic, then the hold, then 0.3 s fade out with
            // InCubic. With duration 2 the tip is on screen for 2.6 s before DestroySelf runs.
            sequence = DOTween.Sequence();
            var fadeIn = group.DOFade(1, 0.3F).SetEase(Ease.OutCubic);
            var fadeOut = group.DOFade(0, 0.3F).SetEase(Ease.InCubic);

            sequence.Append(fadeIn);
            sequence.AppendInterval(_duration);
            sequence.Append(fadeOut);

            sequence.OnComplete(DestroySelf);
        }

        private void OnDestroy()
        {
        }

        private void DestroySelf()
        {
            Destroy(gameObject);
        }

        private void OnSleepWakeup(EventParameters param)
        {
            DestroySelf();
        }

        /// <summary>
        /// Reparents the background under the chosen anchor. With worldPositionStays false, it
        /// keeps its local offsets relative to that anchor.
        /// </summary>
        private void UpdateTipPos(TipPosition pos)
        {
            switch (pos)
            {
                case TipPosition.Top:
                    background.SetParent(topTipPos, false);
                    break;
                case TipPosition.Middle:
                    background.SetParent(middleTipPos, false);
                    break;
                case TipPosition.Bottom:
                    background.SetParent(bottomTipPos, false);
                    break;
                // Any other value leaves the background under its current parent.
                default:
                    break;
            }
        }
    }
}
