/*
 * Delegate type for handlers taking one EventParameters, returning nothing.
 */
namespace WelteVik.Core.Event
{
    public delegate void EventHandler(EventParameters parameters);
}
