/*
 * Boots the app and checks the persistent UI canvas: its five layers in order, the loaded loading
 * prefab and the data update panel on ViewLayer. It then loads the AR scene and confirms that the
 * same canvas remains while GameManager is gone.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelteVik.UIModule.DataSetUpdate;
using WelteVik.UIModule.Loading;
using Xunit;

namespace WelteVikAR.Tests
{
    public class StartUpTests : AppTest
    {
        [Fact]
        public void StartShowsTheDataUpdatePanelOnTheViewLayerOfACanvasThatSurvivesSceneLoads()
        {
            Player.Start();
            Run(1);

            GameObject canvas = Find("UICanvas");
            Assert.Equal(new[] { "MainLayer", "ViewLayer", "DialogLayer", "TipLayer", "Garbage" },
                Enumerable.Range(0, canvas.transform.childCount).Select(i => canvas.transform.GetChild(i).name));
            Assert.NotNull(Field<GameObject>(LoadingModule.Instance, "loadingCanvasPrefab"));
            GameObject panel = Find("UICanvas/ViewLayer/DataSetUpdatePanel(Clone)");
            Assert.NotNull(panel.GetComponent<DataSetUpdatePanel>());
            // The rendered screen text must list the panel at four-space indentation.
            Assert.Contains("    DataSetUpdatePanel(Clone)", TextScreen.Render());

            SceneManager.LoadSceneAsync("LocalARScene");
            Run(0.5f);
            Assert.Null(Find("GameManager"));
            Assert.Same(canvas, Find("UICanvas"));
        }
    }
}
