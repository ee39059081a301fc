/*
 * Two panel modes, Normal and Order, numbered zero and one.
 */
namespace WelteVik.Core.Canvas
{
    public enum PanelMode
    {
        Normal,
        Order
    }
}
