/*
 * One background music value, BGM_PSC, whose underlying integer is zero.
 */
namespace WelteVik.Core.Music
{
    public enum BackgroundMusicType
    {
        BGM_PSC
    }
}
