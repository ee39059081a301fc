/*
 * Three tip positions, Top, Middle and Bottom, numbered zero upward.
 */
namespace WelteVik.Core.PopupMessage
{
    public enum TipPosition
    {
        Top,
        Middle,
        Bottom
    }
}
