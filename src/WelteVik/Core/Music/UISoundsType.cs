/*
 * One UI sound value, ButtonClick, with underlying integer zero.
 */
namespace WelteVik.Core.Music
{
    public enum UISoundsType
    {
        ButtonClick
    }
}
