/*
 * SplashScene is zero, so an unset SceneType defaults to it.
 */
namespace WelteVik.Core.Scene
{
    public enum SceneType
    {
        SplashScene,
        ARScene
    }
}
