/*
 * Describes the AR scene for the scene system: its type, the path it loads from and its name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using WelteVik.Core.ARRecognize;
using WelteVik.Core.Download;
using WelteVik.UIModule.MainMenu;
using WelteVik.UIModule.ARShow;
using WelteVik.UIModule.DownlaodProgress;

namespace WelteVik.Core.Scene
{
    public class ARScene : SceneBase
    {
        public ARScene() { }

        public override SceneType sceneType
        {
            get
            {
                return SceneType.ARScene;
            }
        }

        public override string scenePath
        {
            get
            {
                return "Scenes/ARScene";
            }
        }

        public override string sceneName
        {
            get
            {
                return "LocalARScene";
            }
        }

        /// <summary>
        /// Runs in a fixed order: the download manager is initialised first, then the download
        /// progress, main menu and AR show panels are requested, and the data set is loaded from
        /// persistent storage last.
        /// </summary>
        public override void CreateView()
        {
            MonoSingleton<DownloadManager>.Instance.Init();

            ModuleSingleton<DownloadProgressModule>.Instance.ShowPanel();
            ModuleSingleton<MainMenuModule>.Instance.ShowPanel();
            ModuleSingleton<ARShowModule>.Instance.ShowPanel();

            ManagerSingleton<LocalDataSetManager>.Instance.LoadDataSetFromPersistent();
        }

        protected override void PlaySceneMusic()
        {
        } 
         
    }
}
