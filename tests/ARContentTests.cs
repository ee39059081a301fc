using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuforia;
using WelteVik.Core.Data;
using WelteVik.Core.Event;
using WelteVik.Core.PopupMessage;
using WelteVik.Core.Resource;
using Xunit;

namespace WelteVikAR.Tests
{
    public class ARContentTests : AppTest
    {
        private const string Panel = "UICanvas/MainLayer/ARShowPanel(Clone)/";
        private const string Bundle = "assets.example/ARGuide/AssetBundles/AndroidAssetBundles/ruinsofstpaul.unity3d";
        private const string Content = "RuinsOfStPaul/ARShowObject(Clone)/RuinsOfStPaulContent(Clone)";

        private string LocalBundle { get { return Path.Combine(dataPath, "ruinsofstpaul.unity3d"); } }

        private static bool Active(string path) { return Find(path).activeSelf; }

        private void SeeRuinsContent()
        {
            Assert.True(CameraDevice.Instance.See("RuinsOfStPaul"));
            RunUntil(() => Find(Content) != null);
        }

        [Fact]
        public void FoundTargetShowsItsContentAndTitleLostHidesThemAndSeeingAgainReusesTheContent()
        {
            StartIntoARScene();
            SeeRuinsContent();
            GameObject content = Find("RuinsOfStPaul/ARShowObject(Clone)");
            Assert.Equal("大三巴牌坊", Find(Panel + "TopWindow/SceneTitleRoot/SceneTitle").GetComponent<Text>().text);
            Assert.True(Active(Panel + "TopWindow/SceneTitleRoot"));
            Assert.False(Active(Panel + "TopWindow/NormalTitle"));
            Assert.True(Active(Panel + "BottomWindow/VideoButton"));
            Assert.False(Active(Panel + "BottomWindow/EffectButton"));
            Assert.True(Active(Panel + "BottomWindow/IntroduceButton"));

            CameraDevice.Instance.Lose("RuinsOfStPaul");
            Assert.False(content.activeSelf);
            Assert.False(Active(Panel + "BottomWindow/VideoButton"));
            Assert.True(Active(Panel + "TopWindow/NormalTitle"));

            CameraDevice.Instance.See("RuinsOfStPaul");
            Run(0.1f);
            Assert.True(content.activeSelf);
            Assert.Equal(1, Find("RuinsOfStPaul").transform.childCount);

            CameraDevice.Instance.See("GuiaLighthouse");
            Run(0.5f);
            Assert.Equal(0, Find("GuiaLighthouse").transform.childCount);
        }

        [Fact]
        public void BundleIsDownloadedWithTheProgressBarThenLoadedLocallyUnlessItsMD5IsWrong()
        {
            StartIntoARScene();
            SeeRuinsContent();
            Assert.Equal(File.ReadAllBytes(ServerFile(Bundle)), File.ReadAllBytes(LocalBundle));
            Assert.True(File.Exists(LocalBundle + ".manifest"));
            Run(0.5f);
            Assert.Equal(0, Find("UICanvas/ViewLayer/DownloadProgressPanel(Clone)/Window/Progress").GetComponent<CanvasGroup>().alpha);

            DateTime old = new DateTime(2020, 1, 1);
            File.SetLastWriteTimeUtc(LocalBundle, old);
            StartIntoARScene();
            SeeRuinsContent();
            Assert.Equal(old, File.GetLastWriteTimeUtc(LocalBundle));

            File.AppendAllText(LocalBundle, " ");
            StartIntoARScene();
            SeeRuinsContent();
            Assert.Equal(File.ReadAllBytes(ServerFile(Bundle)), File.ReadAllBytes(LocalBundle));
        }

        [Fact]
        public void FailedDownloadShowsABottomTipThatRemovesItself()
        {
            StartIntoARScene();
            server.Stop();
            CameraDevice.Instance.See("RuinsOfStPaul");
            const string tip = "UICanvas/TipLayer/PopupMessageTipWindow(Clone)";
            RunUntil(() => Find(tip) != null);
            Assert.Equal("资源加载异常", Find(tip + "/Bottom/Background/Text").GetComponent<Text>().text);
            Run(3);
            Assert.Null(Find(tip));
        }

        [Fact]
        public void BundleAssetsLoadOneAfterAnotherFromTheFileAndThroughWWW()
        {
            File.Copy(ServerFile(Bundle), LocalBundle);
            GameObject prefab = null;
            ResourcesManager.Instance.LoadAssetFromAssetBundle("ruinsofstpaul.unity3d", "RuinsOfStPaulContent", (GameObject go) => prefab = go);
            Assert.Equal("RuinsOfStPaulContent", prefab.name);
            VideoClip clip = null;
            ResourcesManager.Instance.LoadAssetFromAssetBundle("ruinsofstpaul.unity3d", "RuinsOfStPaulVideo", (VideoClip c) => clip = c);
            RunUntil(() => clip != null);
            Assert.Equal("RuinsOfStPaulVideo", clip.name);
            prefab = null;
            BundleLoader.Instance.LoadAssetFromAssetBundle("ruinsofstpaul.unity3d", "RuinsOfStPaulContent", (GameObject go) => prefab = go);
            Assert.NotNull(prefab);
        }

        [Fact]
        public void VideoButtonRestartsTheContentsVideoOnlyWhenTheInfoAllowsIt()
        {
            StartIntoARScene();
            SeeRuinsContent();
            VideoPlayer player = Find(Content).GetComponent<VideoPlayer>();
            Click(Panel + "BottomWindow/VideoButton");
            Assert.True(player.isPlaying);

            player.Stop();
            GameDataManager.Instance.GetARShowInfoByTargetImageName("RuinsOfStPaul").ShowVideo = false;
            EventBus.Instance.Post(EventID.VideoButtonClick);
            Assert.False(player.isPlaying);
        }

        [Fact]
        public void IntroduceButtonOpensTheTextIntroductionAndClosingItBringsTheTitleBack()
        {
            StartIntoARScene();
            SeeRuinsContent();
            const string intro = "UICanvas/ViewLayer/TextIntroducePanel(Clone)";
            Click(Panel + "BottomWindow/IntroduceButton");
            Run(0.5f);
            Assert.Equal("大三巴牌坊", Find(intro + "/Window/Title").GetComponent<Text>().text);
            Assert.StartsWith("大三巴牌坊是", Find(intro + "/Window/Content/Introduce").GetComponent<Text>().text);
            Assert.False(Active(Panel + "TopWindow/SceneTitleRoot"));
            Assert.False(Active(Panel + "TopWindow/NormalTitle"));

            Click(intro + "/Window/CloseButton");
            Run(0.5f);
            Assert.Null(Find(intro));
            Assert.True(Active(Panel + "TopWindow/SceneTitleRoot"));

            Click(Panel + "BottomWindow/IntroduceButton");
            Run(0.5f);
            Click(intro + "/PanelMask(Clone)");
            Run(0.5f);
            Assert.Null(Find(intro));
        }

        [Fact]
        public void BackKeyShowsTheExitTipForTwoSecondsAndTwicePressedQuits()
        {
            StartIntoARScene();
            Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.CurrentFocusMode);
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
            VuforiaARController.Instance.SetPaused(true);
            Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_NORMAL, CameraDevice.Instance.CurrentFocusMode);
            VuforiaARController.Instance.SetPaused(false);
            Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.CurrentFocusMode);

            Text tip = Find("UICanvas/ViewLayer/MainMenuPanel(Clone)/BottomWindow/ExitTip").GetComponent<Text>();
            Player.Execute("key Escape", Run);
            Assert.True(tip.enabled);
            Run(2.1f);
            Assert.False(tip.enabled);
            Assert.False(Engine.QuitRequested);

            Player.Execute("key Escape", Run);
            Player.Execute("key Escape", Run);
            Assert.True(Engine.QuitRequested);
        }
    }
}
