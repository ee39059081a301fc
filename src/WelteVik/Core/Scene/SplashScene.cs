/*
 * Describes the splash scene for the scene system, giving its type, load path and name; building
 * its view only changes a DOTween default.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using WelteVik.UIModule.DataSetUpdate;

namespace WelteVik.Core.Scene
{
    public class SplashScene : SceneBase
    {
        public SplashScene()
        {
        }

        public override SceneType sceneType
        {
            get
            {
                return SceneType.SplashScene;
            }
        }

        public override string scenePath
        {
            get
            {
                return "Scenes/SplashScene";
            }
        }

        public override string sceneName
        {
            get
            {
                return "SplashScene";
            }
        }

        public override void CreateView()
        {
            // Tweens created after this ignore Time.timeScale, so they keep running while time is
            // paused or slowed.
            DOTween.defaultTimeScaleIndependent = true;
        }

        protected override void PlaySceneMusic()
        {
        }
     }
}
