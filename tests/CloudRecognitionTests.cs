using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using WelteVik.Core.ARRecognize;
using WelteVik.UIModule.ARShow;
using Xunit;

namespace WelteVikAR.Tests
{
    public class CloudRecognitionTests : AppTest
    {
        private CloudRecoBehaviour cloudReco;
        private CloudRecognizeManager manager;

        /// <summary>The objects a cloud recognition scene holds: the recognizer and its template target.</summary>
        private void BuildCloudScene()
        {
            GameObject template = new GameObject("CloudImageTarget");
            template.AddComponent<ImageTargetBehaviour>();
            template.AddComponent<CloudTargetBehaviour>();
            GameObject cloud = new GameObject("CloudRecognition");
            cloudReco = cloud.AddComponent<CloudRecoBehaviour>();
            manager = cloud.AddComponent<CloudRecognizeManager>();
            manager.ImageTargetTemplate = template.GetComponent<ImageTargetBehaviour>();
        }

        private static string MetaData(int index)
        {
            string all = File.ReadAllText(ServerFile("ar-assets.example/ARContent/AssetBundles/AllMetaDatas/AllMetaDatas.txt"));
            return JsonMapper.ToJson(JsonMapper.ToObject<ARShowInfoList>(all).ARShowInfos[index]);
        }

        [Fact]
        public void SearchResultIsTrackedAndItsContentBuiltOnceFromTheMetadata()
        {
            StartServer();
            ARShowModule.Instance.ShowPanel();
            BuildCloudScene();
            string meta = MetaData(0);
            cloudReco.ReportSearchResult("CloudRuins", meta);
            Assert.Equal(meta, manager.TargetMetaData);
            Assert.False(cloudReco.CloudRecoEnabled);
            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            Assert.Equal(new[] { "CloudRuins" }, tracker.TargetFinder.GetImageTargets().Select(t => t.Name));
            Run(0.1f);

            Assert.True(CameraDevice.Instance.See("CloudRuins"));
            GameObject target = Object.FindObjectsOfType<ImageTargetBehaviour>().Single(t => t.TrackableName == "CloudRuins").gameObject;
            RunUntil(() => target.transform.Find("ARShowObject(Clone)/RuinsOfStPaulContent(Clone)") != null);
            const string panel = "UICanvas/MainLayer/ARShowPanel(Clone)/";
            Assert.Equal("大三巴牌坊", Find(panel + "TopWindow/SceneTitleRoot/SceneTitle").GetComponent<Text>().text);
            Assert.True(Find(panel + "BottomWindow/VideoButton").activeSelf);

            CameraDevice.Instance.Lose("CloudRuins");
            Assert.False(target.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(Find(panel + "BottomWindow/VideoButton").activeSelf);
            CameraDevice.Instance.See("CloudRuins");
            Assert.True(target.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(1, target.transform.childCount);

            cloudReco.ReportScanning(true);
            Assert.Empty(tracker.TargetFinder.GetImageTargets());
            cloudReco.ReportScanning(false);
            Assert.True(cloudReco.CloudRecoEnabled);

            manager.ImageTargetTemplate = null;
            cloudReco.ReportSearchResult("CloudSquare", MetaData(1));
            Assert.Equal(MetaData(1), manager.TargetMetaData);
            Assert.DoesNotContain(Object.FindObjectsOfType<ImageTargetBehaviour>(), t => t.TrackableName == "CloudSquare");
        }

        [Theory]
        [InlineData(TargetFinder.UpdateState.UPDATE_ERROR_PROJECT_SUSPENDED, "已超过服务器识别次数上限")]
        [InlineData(TargetFinder.UpdateState.UPDATE_ERROR_NO_NETWORK_CONNECTION, "网络连接异常")]
        [InlineData(TargetFinder.UpdateState.UPDATE_ERROR_AUTHORIZATION_FAILED, "证书授权失败")]
        [InlineData(TargetFinder.UpdateState.UPDATE_ERROR_SERVICE_NOT_AVAILABLE, "无法与服务器取得连接")]
        [InlineData(TargetFinder.UpdateState.UPDATE_ERROR_REQUEST_TIMEOUT, "请求超时")]
        [InlineData(TargetFinder.UpdateState.UPDATE_ERROR_BAD_FRAME_QUALITY, null)]
        public void UpdateErrorsShowTheirMiddleTip(TargetFinder.UpdateState state, string tip)
        {
            BuildCloudScene();
            cloudReco.ReportUpdateError(state);
            Run(0.1f);
            GameObject text = Find("UICanvas/TipLayer/PopupMessageTipWindow(Clone)/Middle/Background/Text");
            Assert.Equal(tip, text == null ? null : text.GetComponent<Text>().text);
        }

        [Fact]
        public void TestPanelLogsTheActiveImageTargetsGivesThemTargetBehavioursAndCloses()
        {
            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            DataSet dataSet = tracker.CreateDataSet();
            Assert.True(dataSet.Load(ServerFile("ar-assets.example/ARContent/DataSets/MelviZoARDataBase.xml"), VuforiaUnity.StorageType.STORAGE_ABSOLUTE));
            tracker.ActivateDataSet(dataSet);
            TestModule.Instance.ShowPanel();

            Click("UICanvas/ViewLayer/TestPanel(Clone)/BottomWindow/TestButton");
            Assert.Contains("当前共有imageTargets :3 个", logs);
            Assert.Contains("imageTarget[1] 游戏物体名称:SenadoSquare, ImageTarget名称: SenadoSquare", logs);
            Assert.All(Object.FindObjectsOfType<ImageTargetBehaviour>(), t =>
            {
                Assert.NotNull(t.GetComponent<TurnOffBehaviour>());
                Assert.NotNull(t.GetComponent<LocalTargetBehaviour>());
            });

            TestModule.Instance.PrintImageTargets();
            Assert.Equal(2, logs.Count(l => l == "当前共有imageTargets :3 个"));

            TestModule.Instance.ClosePanel();
            RunUntil(() => Find("UICanvas/ViewLayer/TestPanel(Clone)") == null);
        }
    }
}
