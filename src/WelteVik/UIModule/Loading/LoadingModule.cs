/*
 * Singleton module that creates a persistent loading canvas, fades it in, and later tells it the
 * load is done. Init starts loading the canvas prefab, and ShowLoading relies on that load having
 * completed. After CanDisappear, the canvas finishes its bar and destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using WelteVik.Core.Canvas;
using WelteVik.Core.Const;
using WelteVik.Core.Resource;

namespace WelteVik.UIModule.Loading
{
    public class LoadingModule : ModuleSingleton<LoadingModule>
    {
        public AsyncOperation Async;

        private GameObject loadingCanvasPrefab;
        private GameObject loadingCanvas;

        public LoadingModule()
        {
        }

        public override void Init()
        {
            Singleton<ResourcesManager>.Instance.LoadAsset("Prefabs/UIModule/Loading/LoadingCanvas", go =>
            {
                loadingCanvasPrefab = go;
            }, false, true);
        }

        public void ShowLoading()
        {
            CreateLoadingCanvas();
            FadeLoadingIn();
        }

        public void SetAsyncOperation(AsyncOperation operation) {
            Async = operation;
        }

        private Tweener FadeLoadingIn()
        {
            var group = loadingCanvas.GetComponent<CanvasGroup>();
            // Resetting alpha to 0 makes every ShowLoading fade in from invisible.
            group.alpha = 0.0f;
            var t = group.DOFade(1f, TimeConst.LoadingCanvasFadeDuration);
            return t;
        }



        public void CanDisappear()
        {
            // Once the canvas has destroyed itself, the field compares equal to null under Unity's
            // object equality, so a late call does nothing.
            if (loadingCanvas != null)
            {
                loadingCanvas.GetComponent<LoadingCanvas>().CanDisappear();
            }
        }

        private void CreateLoadingCanvas()
        {
            // Each call makes a new instance and overwrites loadingCanvas; DontDestroyOnLoad keeps
            // it alive across scene loads.
            loadingCanvas = GameObject.Instantiate(loadingCanvasPrefab);
            GameObject.DontDestroyOnLoad(loadingCanvas);
        }

        private void DestroyLoadingCanvas()
        {
            if (loadingCanvas != null)
            {
                GameObject.Destroy(loadingCanvas);
            }
        }
    }
}
