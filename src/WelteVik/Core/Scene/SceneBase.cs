/*
 * Contract each scene implements: AppSceneManager loads it by sceneName and calls CreateView once
 * it has activated.
 */
using WelteVik.Core.Canvas;

namespace WelteVik.Core.Scene
{
    public abstract class SceneBase
    {
        public abstract SceneType sceneType { get; }
        public abstract string scenePath { get; }
        public abstract string sceneName { get; }
        public abstract void CreateView();

        protected abstract void PlaySceneMusic();
    }
}
