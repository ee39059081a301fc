/*
 * Checks how panels are shown, stacked, animated and removed on the UI canvas layers, and how the
 * sliding panel bases move their four side windows. Prefabs come from ResourcesManager, and
 * instances are placed through UICanvasManager or built by hand with SlidingPanel. The assertions
 * read window alpha, position and scale after fixed spans of time. A destroyed panel is detected
 * through Unity's overloaded == null, which reports destroyed objects as null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Canvas;
using WelteVik.Core.Event;
using WelteVik.Core.Panel;
using WelteVik.Core.PanelAnimation;
using WelteVik.Core.Resource;
using Xunit;

namespace WelteVikAR.Tests
{
    public class PanelTests : AppTest
    {
        /// <summary>
        /// Works only because LoadAsset calls back before returning; a deferred callback would
        /// leave the result null.
        /// </summary>
        private static GameObject Prefab(string path)
        {
            GameObject prefab = null;
            ResourcesManager.Instance.LoadAsset("Prefabs/UIModule/" + path, (GameObject go) => prefab = go);
            return prefab;
        }

        /// <summary>
        /// Alpha of the CanvasGroup on the Window child, read as 1 for shown and 0 for hidden.
        /// </summary>
        private static float Alpha(GameObject panel) { return panel.transform.Find("Window").GetComponent<CanvasGroup>().alpha; }

        [Fact]
        public void NormalPanelsShowAndCloseWithDestroyAfterTheAnimation()
        {
            GameObject panel = null;
            // ShowPanel fills the ref with the new instance, parented under the requested layer.
            UICanvasManager.Instance.ShowPanel(ref panel, Prefab("TextIntroduce/TextIntroducePanel"), PanelLayer.DialogLayer);
            Assert.Same(panel, Find("UICanvas/DialogLayer/TextIntroducePanel(Clone)"));
            Run(0.3f);
            Assert.Equal(1, Alpha(panel));
            // Closing keeps the object until its hide animation ends; the panel is destroyed only
            // after 0.3 s more.
            UICanvasManager.Instance.ClosePanel(panel);
            Assert.NotNull(Find("UICanvas/DialogLayer/TextIntroducePanel(Clone)"));
            Run(0.3f);
            Assert.True(panel == null);
        }

        [Fact]
        public void OrderedPanelsHideTheOneBelowAndGoBackToIt()
        {
            GameObject first = null, second = null;
            GameObject prefab = Prefab("TextIntroduce/TextIntroducePanel");
            UICanvasManager.Instance.ShowPanel(ref first, prefab, PanelLayer.ViewLayer, PanelMode.Order);
            Run(0.3f);
            // In Order mode the second panel hides the one below it: after 0.3 s the first is at
            // alpha 0 and the second at 1.
            UICanvasManager.Instance.ShowPanel(ref second, prefab, PanelLayer.ViewLayer, PanelMode.Order);
            Run(0.3f);
            Assert.Equal(0, Alpha(first));
            Assert.Equal(1, Alpha(second));

            // Going back destroys the top panel and fades the one beneath back to full alpha.
            UICanvasManager.Instance.BackToLastPanel();
            Run(0.3f);
            Assert.True(second == null);
            Assert.Equal(1, Alpha(first));
            // With one ordered panel left, going back keeps it and the count stays 1.
            UICanvasManager.Instance.BackToLastPanel();
            Run(0.3f);
            Assert.True(first != null);
            Assert.Equal(1, UICanvasManager.Instance.OrderedPanelCount);

            // Posting SceneExit empties the ordered stack at once.
            EventBus.Instance.Post(EventID.SceneExit);
            Assert.Equal(0, UICanvasManager.Instance.OrderedPanelCount);
        }

        [Fact]
        public void PrefabWithoutAPanelIsRefusedAndAddToCanvasPlacesAnyPrefab()
        {
            GameObject panel = null;
            // A prefab without a panel component is refused: the ref stays null and ViewLayer,
            // where a panel goes when no layer is given, gets no child.
            UICanvasManager.Instance.ShowPanel(ref panel, Prefab("ARShow/ARShowObject"));
            Assert.True(panel == null);
            Assert.Equal(0, Find("UICanvas/ViewLayer").transform.childCount);

            // AddToCanvas places the same prefab on any layer without needing a panel.
            UICanvasManager.Instance.AddToCanvas(ref panel, Prefab("ARShow/ARShowObject"), PanelLayer.TipLayer);
            Assert.Same(panel, Find("UICanvas/TipLayer/ARShowObject(Clone)"));
        }

        [Fact]
        public void OldViewsGoToGarbageAndClearingGarbageDestroysThem()
        {
            GameObject a = null, b = null;
            UICanvasManager.Instance.AddToCanvas(ref a, Prefab("ARShow/ARShowObject"), PanelLayer.MainLayer);
            UICanvasManager.Instance.AddToCanvas(ref b, Prefab("ARShow/ARShowObject"), PanelLayer.TipLayer);
            // Views on MainLayer and TipLayer both move under Garbage, leaving those layers empty.
            UICanvasManager.Instance.ThrowOldViewToGarbage();
            Assert.Equal(2, Find("UICanvas/Garbage").transform.childCount);
            Assert.Equal(0, Find("UICanvas/MainLayer").transform.childCount + Find("UICanvas/TipLayer").transform.childCount);
            UICanvasManager.Instance.ClearGarbage();
            // Destroy takes effect at the end of a frame, so time must pass before the refs read
            // as null.
            Run(0.1f);
            Assert.True(a == null && b == null);
        }

        /// <summary>
        /// Test panel on the slide base that counts its close callbacks in closed.
        /// </summary>
        private class SlidePanel : SlideAnimationPanelBase
        {
            public Button close;
            public int closed;

            /// <summary>
            /// Registers close before the base setup runs. Because the root is still inactive when
            /// the test assigns close, Awake has not yet run and sees that button.
            /// </summary>
            private new void Awake()
            {
                RegisterCloseButton(close);
                base.Awake();
            }

            protected override void OnPanelClose() { closed++; }
        }

        /// <summary>A panel object as a prefab holds it: windows on four sides, the script added last.</summary>
        private static GameObject SlidingPanel(Type script, bool withWindows)
        {
            // An inactive root delays the Awake of the script added below until the test activates
            // it, after the windows exist.
            GameObject root = new GameObject("Panel");
            root.SetActive(false);
            if (withWindows)
            {
                // Each side window is sized 600 by 400 and keeps local coordinates, since
                // SetParent is told not to keep world position.
                foreach (string side in new[] { "LeftWindow", "RightWindow", "TopWindow", "BottomWindow" })
                {
                    GameObject window = new GameObject(side);
                    ((RectTransform)window.transform).sizeDelta = new Vector2(600, 400);
                    window.transform.SetParent(root.transform, false);
                }
            }
            root.AddComponent(script);
            return root;
        }

        /// <summary>
        /// Each row gives the left window's slide distance and where it ends when hidden.
        /// GameEndPanelBase enters from -600 and leaves to +600, moving on across; the other panels
        /// slide back to the side they came from.
        /// </summary>
        [Theory]
        [InlineData(typeof(ChildMenuPanelBase), 600f, -600f)]
        [InlineData(typeof(MainMenuModulePanelBase), 100f, -100f)]
        [InlineData(typeof(GameEndPanelBase), 600f, 600f)]
        [InlineData(typeof(SlidePanel), 150f, -150f)]
        public void SlidingPanelsSlideAndFadeTheirWindowsInAndOut(Type script, float leftOffset, float leftClosed)
        {
            GameObject root = SlidingPanel(script, true);
            root.SetActive(true);
            Run(0.1f);
            IPanel panel = root.GetComponent<IPanel>();
            RectTransform left = (RectTransform)root.transform.Find("LeftWindow");
            // Showing snaps the left window to -offset at alpha 0. After 0.3 s it sits at 0, and
            // the bottom and top windows are in place as well.
            panel.ShowPanel();
            Assert.Equal(-leftOffset, left.anchoredPosition.x);
            Assert.Equal(0, left.GetComponent<CanvasGroup>().alpha);
            Run(0.3f);
            Assert.Equal(0, left.anchoredPosition.x, 3);
            Assert.Equal(1, root.transform.Find("BottomWindow").GetComponent<CanvasGroup>().alpha);
            Assert.Equal(0, root.transform.Find("TopWindow").GetComponent<RectTransform>().anchoredPosition.y, 3);

            // Hiding without destroy slides the left window to leftClosed and fades it, keeping
            // the object; hiding with destroy removes it after the animation.
            panel.HidePanel(false);
            Run(0.3f);
            Assert.Equal(leftClosed, left.anchoredPosition.x, 3);
            Assert.Equal(0, left.GetComponent<CanvasGroup>().alpha);
            panel.HidePanel(true);
            Run(0.3f);
            Assert.True(root == null);
        }

        [Theory]
        [InlineData(typeof(ChildMenuPanelBase))]
        [InlineData(typeof(MainMenuModulePanelBase))]
        [InlineData(typeof(GameEndPanelBase))]
        [InlineData(typeof(SlidePanel))]
        public void PanelWithoutWindowsDoesNothing(Type script)
        {
            GameObject root = SlidingPanel(script, false);
            root.SetActive(true);
            // With no side windows, even a destroying hide leaves the root alive after 0.5 s.
            root.GetComponent<IPanel>().HidePanel(true);
            Run(0.5f);
            Assert.True(root != null);
        }

        [Fact]
        public void SlidePanelsMaskAndCloseButtonCloseIt()
        {
            GameObject root = SlidingPanel(typeof(SlidePanel), true);
            SlidePanel panel = root.GetComponent<SlidePanel>();
            panel.close = new GameObject("Close").AddComponent<Button>();
            root.SetActive(true);
            panel.ShowPanel();
            Run(0.3f);
            // Showing adds a PanelMask clone under the panel. Clicking it calls OnPanelClose once
            // and destroys the panel.
            Click("Panel/PanelMask(Clone)");
            Run(0.3f);
            Assert.Equal(1, panel.closed);
            Assert.True(root == null);

            root = SlidingPanel(typeof(SlidePanel), true);
            panel = root.GetComponent<SlidePanel>();
            panel.close = new GameObject("Close2").AddComponent<Button>();
            root.SetActive(true);
            // A fresh panel that was never shown still closes through its registered button, and
            // its own counter reaches 1.
            Click("Close2");
            Run(0.3f);
            Assert.Equal(1, panel.closed);
            Assert.True(root == null);
        }

        [Fact]
        public void MiddlePanelZoomsAndFadesItsWindowAndMask()
        {
            GameObject panel = null;
            // With no layer given, the panel lands on ViewLayer and zooms in: scale below 1 at
            // 0.05 s, exactly 1 at 0.25 s, window opaque and mask at alpha 0.5.
            UICanvasManager.Instance.ShowPanel(ref panel, Prefab("TextIntroduce/TextIntroducePanel"));
            Run(0.05f);
            Assert.True(panel.transform.Find("Window").localScale.x < 1);
            Run(0.2f);
            Vector3 scale = panel.transform.Find("Window").localScale;
            Assert.Equal(new[] { 1f, 1f, 1f }, new[] { scale.x, scale.y, scale.z });
            Assert.Equal(1, Alpha(panel));
            Assert.Equal(0.5f, panel.transform.Find("PanelMask(Clone)").GetComponent<Image>().color.a, 3);
            Click("UICanvas/ViewLayer/TextIntroducePanel(Clone)/Window/CloseButton");
            Run(0.3f);
            Assert.True(panel == null);
        }
    }
}
