/*
 * Flashes an image whenever a CanvasBlackMaskFade event arrives: it starts transparent, fades in
 * over 0.15 seconds, then fades out over 0.15 seconds. The handler is removed in OnDestroy.
 */
using DG.Tweening;
using WelteVik.Core.Const;
using WelteVik.Core.Event;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Core.Canvas
{
    public class UICanvasBlackMask : MonoBehaviour
    {
        [SerializeField]
        private Image fadeMaskImage;

        private void Awake()
        {
            fadeMaskImage.color = new Color(fadeMaskImage.color.r, fadeMaskImage.color.g, fadeMaskImage.color.b, 0);
            
            Singleton<EventBus>.Instance.Register(EventID.CanvasBlackMaskFade, OnFade);
        }

        private void OnFade(EventParameters param)
        {
            ShowFadeMask();
        }

        private void OnDestroy()
        {
            Singleton<EventBus>.Instance.UnRegister(EventID.CanvasBlackMaskFade, OnFade);
        }

        public void ShowFadeMask()
        {

            fadeMaskImage.DOFade(1, 0.15f);
            
            // The 0.15-second delay matches the first fade, so the fade-out starts as the fade-in
            // ends, taking 0.3 seconds in all.
            fadeMaskImage.DOFade(0, 0.15f).SetDelay(0.15f);
        }
    }
}
