/*
 * Tints a button's label and icon on press. Pointer down tweens the first Text found and the
 * optional icon at Layout/IconImage to a shared highlight blue; pointer up tweens them back to
 * white. Each tween lasts 0.2 seconds with an OutCubic ease, and a missing target is simply
 * skipped. The pointer callbacks need an EventSystem and a raycast target on the object.
 */
using DG.Tweening;
using WelteVik.Core.Const;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelteVik.Utils.UGUI
{
    public class ButtonHighLightFx : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {

        [Header("设置高亮图片移动方向，需要HighLightImage和IconImage")]
        private Image highLightImage;
        private float durationStart = 0.2f;
        private float durationEnd = 0.2f;
        private Text colorText;
        private Image iconImage;
        private Image.FillMethod startFillMethod;
        private int startFillOrigin;
        private int endFillOrigin;

        private void Awake()
        {
            // GetComponentInChildren also checks this object itself first, so a Text on the button
            // root is picked over any child Text.
            colorText = GetComponentInChildren<Text>();
            // The path is relative to this transform; if that child is absent, the icon stays null
            // and only the text is tinted.
            Transform tr_icon = transform.Find("Layout/IconImage");
            if (tr_icon != null)
            {
                iconImage = tr_icon.GetComponent<Image>();
            }
        }

        private void ResetHighLight()
        {

        }

        public void OnPointerDown(PointerEventData eventData)
        {
            ResetHighLight();
            StartHighLight();
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            // Pointer up is delivered to the object that received pointer down even if the release
            // happens elsewhere, so the colour also returns to white after dragging off.
            EndHighLight();
        }

        void UpdateImageAmount(float value)
        {
            if (highLightImage != null)
            {
                highLightImage.fillAmount = value;
            }
        }

        void StartHighLight()
        {
            //颜色：from white to blue
            TurnColorBlue();
        }

        void TurnColorBlue()
        {
            if (colorText != null)
            {
                var tweener = colorText.DOColor(ColorConst.ButtonHighLightBlueColor, durationEnd);
                tweener.SetEase(Ease.OutCubic);
            }

            if (iconImage != null)
            {
                var tweener = iconImage.DOColor(ColorConst.ButtonHighLightBlueColor, durationEnd);
                tweener.SetEase(Ease.OutCubic);
            }
        }

        void EndHighLight()
        {
            //颜色：from blue to white
            TurnColorWhite();
        }

        void TurnColorWhite()
        {
            if (colorText != null)
            {
                var tweener = colorText.DOColor(Color.white, durationStart);
                tweener.SetEase(Ease.OutCubic);
            }

            if (iconImage != null)
            {
                var tweener = iconImage.DOColor(Color.white, durationStart);
                tweener.SetEase(Ease.OutCubic);
            }
        }

    }
}
