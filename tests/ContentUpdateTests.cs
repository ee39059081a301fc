using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using WelteVik.Core.ARRecognize;
using WelteVik.Core.Data;
using WelteVik.Core.Event;
using WelteVik.Core.Location;
using WelteVik.Core.Scene;
using WelteVik.UIModule.ARShow;
using Xunit;

namespace WelteVikAR.Tests
{
    public class ContentUpdateTests : AppTest
    {
        private const string DataSets = "ar-assets.example/ARContent/DataSets/MelviZoARDataBase";
        private const string Warning = "UICanvas/TipLayer/PopupMessageWarningPanel(Clone)";

        private string Local(string extension) { return Path.Combine(dataPath, "MelviZoARDataBase" + extension); }

        [Fact]
        public void UpdateFetchesMetadataAndDataSetThenDownloadsOnlyWhatChanged()
        {
            StartIntoARScene();

            GameDataManager data = GameDataManager.Instance;
            Assert.Equal(new[] { "RuinsOfStPaul", "SenadoSquare" }, data.AllARShowInfos.Select(i => i.TargetImageName));
            Assert.Equal(HashUtils.GetFileMD5(ServerFile(DataSets + ".xml")), data.DataSetXMLFileMD5);
            Assert.Equal(HashUtils.GetFileMD5(ServerFile(DataSets + ".dat")), data.DataSetDATFileMD5);
            Assert.Equal(File.ReadAllBytes(ServerFile(DataSets + ".xml")), File.ReadAllBytes(Local(".xml")));
            Assert.Equal(File.ReadAllBytes(ServerFile(DataSets + ".dat")), File.ReadAllBytes(Local(".dat")));
            Assert.Equal(SceneType.ARScene, AppSceneManager.Instance.CurrentSceneType);

            DateTime old = new DateTime(2020, 1, 1);
            File.SetLastWriteTimeUtc(Local(".xml"), old);
            File.SetLastWriteTimeUtc(Local(".dat"), old);
            StartIntoARScene();
            Assert.Equal(old, File.GetLastWriteTimeUtc(Local(".xml")));
            Assert.Equal(old, File.GetLastWriteTimeUtc(Local(".dat")));

            File.AppendAllText(Local(".dat"), "changed");
            StartIntoARScene();
            Assert.Equal(old, File.GetLastWriteTimeUtc(Local(".xml")));
            Assert.Equal(File.ReadAllBytes(ServerFile(DataSets + ".dat")), File.ReadAllBytes(Local(".dat")));
        }

        [Fact]
        public void ServerDownShowsTheWarningAndRetryGoesOnOnceTheServerIsBack()
        {
            StartServer();
            int port = server.Port;
            server.Stop();
            Player.Start();
            RunUntil(() => Find(Warning) != null);
            Run(0.5f);
            Assert.Equal("网络连接异常", Find(Warning + "/Window/Title").GetComponent<Text>().text);
            Assert.Equal("重试", Find(Warning + "/Window/CloseButton/Text").GetComponent<Text>().text);

            Click(Warning + "/Window/CloseButton");
            Run(0.3f);
            Assert.Null(Find(Warning));
            RunUntil(() => Find(Warning) != null);

            StartServer(port);
            Click(Warning + "/Window/CloseButton");
            RunUntil(() => Find("UICanvas/MainLayer/ARShowPanel(Clone)") != null);
        }

        [Fact]
        public void NoReachabilityShowsTheWarningWithoutARequest()
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            Player.Start();
            Run(0.1f);
            Assert.Equal("网络连接异常", Find(Warning + "/Window/Title").GetComponent<Text>().text);
        }

        [Fact]
        public void LocationIsFilledFromTheLocationApi()
        {
            StartServer();
            LocationManager.Instance.RequestLocationInfo();
            RunUntil(() => Field<string>(LocationManager.Instance, "city") != null);
            Assert.Equal("澳门特别行政区", Field<string>(LocationManager.Instance, "province"));
            Assert.Equal("澳门特别行政区", Field<string>(LocationManager.Instance, "city"));
        }

        [Fact]
        public void EnteringTheARSceneSwapsViewsBehindTheLoadingScreenAndLoadsTheLocalDataSet()
        {
            File.Copy(ServerFile(DataSets + ".xml"), Local(".xml"));
            List<object> exits = new List<object>();
            EventBus.Instance.Register(EventID.SceneExit, p => exits.Add(p.GetData<SceneType>()));
            Player.Start();
            Run(0.1f);

            AppSceneManager.Instance.EnterScene(SceneType.ARScene);
            Assert.NotNull(Find("UICanvas/Garbage/DataSetUpdatePanel(Clone)"));
            Assert.Equal(new object[] { SceneType.SplashScene }, exits);
            Image fill = Find("LoadingCanvas(Clone)/Fill").GetComponent<Image>();
            Run(0.2f);
            Assert.InRange(fill.fillAmount, 0.01f, 0.99f);
            RunUntil(() => fill.fillAmount >= 1 || Find("LoadingCanvas(Clone)") == null);
            Assert.NotNull(Find("LoadingCanvas(Clone)"));
            RunUntil(() => Find("LoadingCanvas(Clone)") == null);

            Assert.NotNull(Find("UICanvas/ViewLayer/DownloadProgressPanel(Clone)"));
            Assert.False(Find("UICanvas/ViewLayer/MainMenuPanel(Clone)/BottomWindow/ExitTip").GetComponent<Text>().enabled);
            string panel = "UICanvas/MainLayer/ARShowPanel(Clone)/";
            Assert.True(Find(panel + "TopWindow/NormalTitle").activeSelf);
            Assert.False(Find(panel + "TopWindow/SceneTitleRoot").activeSelf);
            Assert.All(new[] { "Video", "Effect", "Interactive", "Introduce" }, b => Assert.False(Find(panel + "BottomWindow/" + b + "Button").activeSelf));
            ImageTargetBehaviour[] targets = UnityEngine.Object.FindObjectsOfType<ImageTargetBehaviour>();
            Assert.Equal(new[] { "RuinsOfStPaul", "SenadoSquare", "GuiaLighthouse" }, targets.Select(t => t.TrackableName));
            Assert.All(targets, t => Assert.NotNull(t.GetComponent<LocalTargetBehaviour>()));
            Assert.All(targets, t => Assert.NotNull(t.GetComponent<TurnOffBehaviour>()));
        }

        [Fact]
        public void AMissingDataSetFileGivesNoTargets()
        {
            LocalDataSetManager.Instance.LoadDataSetFromPersistent();
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ImageTargetBehaviour>());
        }
    }
}
