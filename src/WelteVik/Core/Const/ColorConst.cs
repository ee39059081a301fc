/*
 * Colour values: eight-digit hex strings ending in an FF alpha pair, and Unity Color values for
 * panel masks and buttons.
 */
using UnityEngine;

namespace WelteVik.Core.Const
{
    public class ColorConst
    {
        public const string White = "FFFFFFFF";
        public const string Red = "FF0000FF";
        public const string LightRed = "FF7272FF";
        public const string Green = "16FF00FF";
        public const string LightGreen = "8AFF7FFF";
        public const string Blue = "0080FFFF";
        public const string LightBlue = "00FFFFFF";

        /// <summary>
        /// Panel mask colours are black, fully transparent when hidden and half transparent when
        /// shown.
        /// </summary>
        public static Color PanelMaskHideColor = new Color(0, 0, 0, 0);
        public static Color PanelMaskShowColor = new Color(0, 0, 0, 0.5f);

        public static Color PurchaseButtonCoinText = new Color(1, 0.8515f, 0, 1);

        /// <summary>
        /// Built without an alpha argument, so its alpha is 1.
        /// </summary>
        public static Color ButtonHighLightBlueColor = new Color(0.227f, 0.619f, 0.984f);
    }
}
