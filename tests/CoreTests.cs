/*
 * Exercises the core services: masks driven by bus events, event-bus priority and unregistering,
 * cached resource loads, music and click sounds, MD5 hashing and reachability checks. Each test
 * builds what it needs, posts an event or calls a singleton, and advances time where an animation
 * is involved. It then asserts the resulting state. Several asserts follow the triggering call
 * with no time step, so they rely on handlers and callbacks running inside that call.
 */
using System;
using EventHandler = WelteVik.Core.Event.EventHandler;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Event;
using WelteVik.Core.Music;
using WelteVik.Core.NetworkState;
using WelteVik.Core.Resource;
using WelteVik.Utils.UGUI;
using Xunit;

namespace WelteVikAR.Tests
{
    public class CoreTests : AppTest
    {
        /// <summary>
        /// Instantiates a fresh copy of a prefab from the TestPrefabs folder of Resources, so the
        /// test works on a scene object rather than on the loaded asset.
        /// </summary>
        private static GameObject Create(string prefab) { return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("TestPrefabs/" + prefab)); }

        [Fact]
        public void BlackMaskFlashesOnItsEvent()
        {
            Image image = Create("BlackMask").GetComponent<Image>();
            Assert.Equal(0, image.color.a);
            EventBus.Instance.Post(EventID.CanvasBlackMaskFade);
            List<float> alphas = new List<float>();
            // Twelve steps of 1/30 s cover 0.4 s, and alphas[i] holds the alpha after i+1 frames.
            for (int frame = 1; frame <= 12; frame++)
            {
                Engine.Step(1f / 30);
                alphas.Add(image.color.a);
            }
            // After four frames (about 0.133 s) the mask must be nearly opaque, and after twelve
            // (0.4 s) it must be back to zero within three decimals.
            Assert.InRange(alphas[3], 0.95f, 1f);
            Assert.Equal(0, alphas[11], 3);
        }

        [Fact]
        public void LoadingMaskStartsHiddenFollowsItsEventsAndCloses()
        {
            GameObject mask = Create("LoadingMask");
            GameObject group = mask.transform.Find("Group").gameObject;
            Run(0.1f);
            Assert.False(group.activeSelf);
            // Show and hide act inside Post itself, since each assert follows with no time step.
            EventBus.Instance.Post(EventID.ShowUICanvasLoadingMask);
            Assert.True(group.activeSelf);
            EventBus.Instance.Post(EventID.HideUICanvasLoadingMask);
            Assert.False(group.activeSelf);
            EventBus.Instance.Post(EventID.ShowUICanvasLoadingMask);
            // The close button inside the group hides it without any hide event.
            Click("LoadingMask(Clone)/Group/CloseButton");
            Assert.False(group.activeSelf);
        }

        [Fact]
        public void EventBusCallsHandlersByPriorityOnceEachAndNotAfterUnregistering()
        {
            List<string> calls = new List<string>();
            // GetData<string>() reads the first posted item as text, and GetData<int>(1) reads the
            // second item as an int.
            EventHandler low = p => calls.Add("low " + p.GetData<string>());
            EventHandler high = p => calls.Add("high " + p.GetData<int>(1));
            EventBus.Instance.Register(EventID.ARTargetFound, low, 1);
            EventBus.Instance.Register(EventID.ARTargetFound, high, 5);
            // low is registered again at priority 9, yet the expected output has it once and after
            // high, so the duplicate neither adds a call nor raises it above priority 5.
            EventBus.Instance.Register(EventID.ARTargetFound, low, 9);
            EventBus.Instance.Post(EventID.ARTargetFound, "a", 7);
            Assert.Equal(new[] { "high 7", "low a" }, calls);

            calls.Clear();
            EventBus.Instance.UnRegister(EventID.ARTargetFound, high);
            // Only low remains; the lone int 3 is not a string, and the expected "low " shows
            // GetData<string>() then yields no text.
            EventBus.Instance.Post(EventID.ARTargetFound, 3);
            Assert.Equal(new[] { "low " }, calls);
        }

        [Fact]
        public void ResourcesAreCachedAndAMissingAssetIsLoggedOnceAndGivenAsNull()
        {
            GameObject first = null, second = null;
            // Both callbacks have run before the asserts, so LoadAsset calls back before
            // returning, and the second load hands over the same object.
            ResourcesManager.Instance.LoadAsset("Prefabs/UIModule/_Common/PanelMask", (GameObject go) => first = go);
            ResourcesManager.Instance.LoadAsset("Prefabs/UIModule/_Common/PanelMask", (GameObject go) => second = go);
            Assert.NotNull(first);
            Assert.Same(first, second);

            int calls = 0;
            // A missing path still calls back, with null, on every request, but the error must be
            // logged exactly once across both requests.
            ResourcesManager.Instance.LoadAsset("Prefabs/Missing", (GameObject go) => { Assert.Null(go); calls++; });
            ResourcesManager.Instance.LoadAsset("Prefabs/Missing", (GameObject go) => { Assert.Null(go); calls++; });
            Assert.Equal(2, calls);
            Assert.Single(logs, l => l.Contains("load Prefab Error : Prefabs/Missing"));
        }

        [Fact]
        public void MusicPlaysCrossFadesStopsAndPlaysClicks()
        {
            MusicManager music = MusicManager.Instance;
            music.Init();
            // The manager's sources are read by field name so their clip, volume and playing state
            // can be checked.
            AudioSource musicSource = Field<AudioSource>(music, "musicSource");
            AudioSource fxSource = Field<AudioSource>(music, "fxSource");
            music.PlayBackgroundMusic(BackgroundMusicType.BGM_PSC);
            Assert.Equal("BGM_PSC", musicSource.clip.name);
            Assert.True(musicSource.loop && musicSource.isPlaying);

            music.BackgroundMusicVolume = 0.8f;
            // The clip is cleared before crossfading, so the fade starts from a source with no
            // clip and a volume target of 0.8.
            musicSource.clip = null;
            music.PlayBackgroundMusicCrossFade(BackgroundMusicType.BGM_PSC);
            Run(0.1f);
            // 0.1 s into the crossfade the volume is below 0.8; by 0.2 s the clip is back and the
            // volume is exactly 0.8.
            Assert.True(musicSource.volume < 0.8f);
            Run(0.1f);
            Assert.Equal("BGM_PSC", musicSource.clip.name);
            Assert.Equal(0.8f, musicSource.volume);
            music.StopBackgroundMusic();
            Assert.False(musicSource.isPlaying);

            music.PlayUISounds(UISoundsType.ButtonClick);
            Assert.Equal("ButtonClick", fxSource.lastOneShot.name);
        }

        [Fact]
        public void FxVolumeChangeToggleTurningOnAndButtonClickPlayTheClick()
        {
            MusicManager music = MusicManager.Instance;
            AudioSource fxSource = Field<AudioSource>(music, "fxSource");
            music.ChangeFxVolume(0.5f);
            Assert.Null(fxSource.lastOneShot);
            music.Init();
            // Neither a change before Init nor the first change to 0.5 after it may sound; only
            // the move to 0.7 plays the click.
            music.ChangeFxVolume(0.5f);
            Assert.Null(fxSource.lastOneShot);
            music.ChangeFxVolume(0.7f);
            Assert.Equal("ButtonClick", fxSource.lastOneShot.name);

            GameObject go = new GameObject("Toggle");
            Toggle toggle = go.AddComponent<Toggle>();
            go.AddComponent<ButtonSound>();
            // A null one-shot resets lastOneShot, so the next assert only sees a sound caused by
            // the toggle change: on clicks, off is silent.
            fxSource.PlayOneShot(null);
            toggle.isOn = true;
            Assert.Equal("ButtonClick", fxSource.lastOneShot.name);
            fxSource.PlayOneShot(null);
            toggle.isOn = false;
            Assert.Null(fxSource.lastOneShot);

            new GameObject("Button").AddComponent<Button>().gameObject.AddComponent<ButtonSound>();
            // A Button carrying ButtonSound plays the same click through the fx source.
            Click("Button");
            Assert.Equal("ButtonClick", fxSource.lastOneShot.name);
        }

        [Fact]
        public void HashesAreLowerCaseHexAndAMissingFileThrows()
        {
            // The string path and the file path must give the same lowercase hex digest for the
            // same text.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HashUtils.MD5("abc"));
            string file = Path.Combine(dataPath, "abc.txt");
            File.WriteAllText(file, "abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HashUtils.GetFileMD5(file));
            // Hashing a file that does not exist throws a plain Exception whose message starts
            // with the fixed prefix.
            Exception e = Assert.Throws<Exception>(() => HashUtils.GetFileMD5(Path.Combine(dataPath, "none")));
            Assert.StartsWith("MD5出错：", e.Message);
        }

        [Fact]
        public void NetworkStateFollowsTheReachability()
        {
            NetworkStateManager network = NetworkStateManager.Instance;
            Assert.True(network.HasNetworkConnect() && network.IsInWifi());
            // Carrier data counts as connected but not Wi-Fi, and NotReachable counts as no
            // connection.
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            Assert.True(network.HasNetworkConnect());
            Assert.False(network.IsInWifi());
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.False(network.HasNetworkConnect());
        }
    }
}
