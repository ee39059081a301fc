/*
 * Four panel layer values; reordering them changes their underlying integers.
 */
namespace WelteVik.Core.Canvas
{
    public enum PanelLayer
    {
        MainLayer,
        ViewLayer,
        DialogLayer,
        TipLayer
    }
}
