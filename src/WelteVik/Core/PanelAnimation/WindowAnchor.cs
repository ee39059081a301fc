/*
 * Four window anchor sides, numbered zero to three in order.
 */
namespace WelteVik.Core.PanelAnimation
{
    public enum WindowAnchor
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
