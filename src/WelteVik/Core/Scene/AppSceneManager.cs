/*
 * Drives scene switches. EnterScene clears old views, announces SceneExit with the scene being
 * left, picks the SceneBase for the new type and starts an async load. Once Unity has activated
 * the new scene, the loading screen is released and the scene builds its view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelteVik.Core.Event;
using WelteVik.Core.Canvas;
using WelteVik.Core.Resource;
using WelteVik.UIModule.Loading;


namespace WelteVik.Core.Scene
{
    public class AppSceneManager : MonoSingleton<AppSceneManager>
    {
        private SceneType currentSceneType;
        private GameObject sceneManagerGO;
        public AsyncOperation async;

        public SceneType CurrentSceneType
        {
            get { return currentSceneType; }
        }

        public SceneBase currentScene { get; private set; }

        private void Awake()
        {
            // Keeps this object, and the load coroutine running on it, alive while the old scene
            // is unloaded.
            DontDestroyOnLoad(this.gameObject);
            base.Awake();
        }

        public void EnterScene(SceneType type)
        {
            UICanvasManager.Instance.ThrowOldViewToGarbage();
            // currentSceneType is still the scene being left here, because it is updated only
            // after ShowLoading.
            EventBus.Instance.Post(EventID.SceneExit, new EventParameters(currentSceneType));
            // For any other type, currentScene keeps its previous object, and that scene name is
            // the one loaded.
            switch (type)
            {
                case SceneType.SplashScene:
                    currentScene = new SplashScene();
                    break;
                case SceneType.ARScene:
                    currentScene = new ARScene();
                    break;
            }
            ShowLoading();
            currentSceneType = type;
            StartCoroutine(AsyncLoadScene(currentScene.sceneName));
        }

        private void ShowLoading()
        {
            // This reads the old type, so the loading screen appears only when leaving
            // SplashScene, for example when going from SplashScene to ARScene.
            if (SceneType.SplashScene == CurrentSceneType)
            {
                LoadingModule.Instance.ShowLoading();
            }
        }

        private IEnumerator AsyncLoadScene(string sceneName)
        {
            yield return new WaitForSeconds(0.3f);
            async = SceneManager.LoadSceneAsync(sceneName);
            // With activation held, Unity stops progress at 0.9. The 0.89 test catches that point
            // and releases activation, and the release also ends the loop.
            async.allowSceneActivation = false;
            LoadingModule.Instance.SetAsyncOperation(async);
            while (!async.allowSceneActivation)
            {
                if (async.progress >= 0.89)
                {
                    async.allowSceneActivation = true;
                }

                yield return new WaitForEndOfFrame();
            }

            // Waits until activation has finished, so the new scene is live before the view is
            // built.
            yield return async;
            yield return new WaitForEndOfFrame();
            LoadingModule.Instance.CanDisappear();
            currentScene.CreateView();
        }
    }
}
