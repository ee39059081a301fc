/*
 * An empty component type that adds nothing to its MonoSingleton base.
 */
using Vuforia;

namespace WelteVik.Core.ARRecognize
{
    public class LocalRecognizeManager : MonoSingleton<CloudRecognizeManager>
    {
    }
}
