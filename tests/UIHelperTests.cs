/*
 * Tests the small UGUI and transform helpers: clearing and hiding children, sorting children by
 * height, self-rotation, fly effects, button highlight, toggle-driven windows and a map growing
 * from an asset bundle. Most tests build a bare object tree in code and attach one component or
 * call one static helper. They then advance time and check positions, scales, colors or active
 * flags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Const;
using WelteVik.Utils.Trans;
using WelteVik.Utils.UGUI;
using Xunit;

namespace WelteVikAR.Tests
{
    public class UIHelperTests : AppTest
    {
        /// <summary>
        /// Adds a named child at local height y; local coordinates hold because world position is
        /// not kept.
        /// </summary>
        private static GameObject Child(GameObject parent, string name, float y = 0)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = new Vector3(0, y, 0);
            return child;
        }

        /// <summary>
        /// Child names in sibling order.
        /// </summary>
        private static string[] Children(GameObject go)
        {
            return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name).ToArray();
        }

        [Fact]
        public void ClearChildDestroysAndDeactivateChildHidesEveryChild()
        {
            GameObject root = new GameObject("Root");
            GameObject a = Child(root, "A"), b = Child(root, "B");
            TransformUtils.DeactivateChild(root.transform);
            Assert.False(a.activeSelf || b.activeSelf);
            TransformUtils.ClearChild(root.transform);
            // Destroy is deferred, so time must pass before the child count drops to zero.
            Run(0.05f);
            Assert.Equal(0, root.transform.childCount);
        }

        [Fact]
        public void SortLayerOrdersChildrenTopToBottomKeepingTheirPositions()
        {
            GameObject root = new GameObject("List");
            UGUISortLayerByPosY sorter = root.AddComponent<UGUISortLayerByPosY>();
            // The sorter is given a temporary parent before sorting.
            sorter.tempParent = new GameObject("Temp").transform;
            Child(root, "Low", -50);
            Child(root, "High", 80);
            Child(root, "Middle", 10);
            // Children are reordered by falling y (80, 10, -50), and each keeps its local
            // position.
            sorter.SortLayer();
            Assert.Equal(new[] { "High", "Middle", "Low" }, Children(root));
            Assert.Equal(-50, root.transform.Find("Low").localPosition.y);
        }

        [Fact]
        public void RotateSelfTurnsClockwiseAtItsSpeed()
        {
            GameObject go = new GameObject("Spinner");
            go.AddComponent<UGUIRotateSelf>();
            Run(0.2f);
            // -72 degrees after 0.2 s is a rate of 360 degrees per second, clockwise because z
            // decreases.
            Assert.Equal(-72, go.transform.eulerAngles.z, 1);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void FlyEffectsMoveAlongTheCurveAndDestroyTheObject(int effect)
        {
            GameObject go = new GameObject("Fly");
            Image image = go.AddComponent<Image>();
            // Flying from (0,0,0) to (4,2,0), at 0.1 s the y must lie strictly between the ends,
            // so the object is mid-flight; by 0.5 s it is destroyed.
            Vector3 start = new Vector3(0, 0, 0), end = new Vector3(4, 2, 0);
            if (effect == 0) UGUIFly.AddFlyEffects(go, start, end);
            if (effect == 1) UGUIFly.AddFlyDownEffects(go, start, end);
            if (effect == 2) UGUIFly.AddFlyDownScaleEffects(go, start, end);
            Run(0.1f);
            Vector3 middle = go.transform.position;
            Assert.InRange(middle.x, -2f, 3.9f);
            Assert.InRange(middle.y, 0.1f, 1.9f);
            if (effect == 2)
            {
                // The scale variant also shrinks the object and fades its image on the way.
                Assert.InRange(go.transform.localScale.x, 0.2f, 0.9f);
                Assert.InRange(image.color.a, 0.1f, 0.9f);
            }
            Run(0.4f);
            Assert.True(go == null);
        }

        [Fact]
        public void HighLightTintsTextAndIconBlueOnPressAndWhiteOnRelease()
        {
            GameObject button = new GameObject("Button");
            Text text = Child(button, "Label").AddComponent<Text>();
            Image icon = Child(Child(button, "Layout"), "IconImage").AddComponent<Image>();
            ButtonHighLightFx fx = button.AddComponent<ButtonHighLightFx>();
            // With a Text under Label and an Image at Layout/IconImage, pressing tints both toward
            // the highlight blue within 0.25 s, and releasing returns them to white.
            fx.OnPointerDown(null);
            Run(0.25f);
            Assert.Equal(ColorConst.ButtonHighLightBlueColor.b, text.color.b, 3);
            Assert.Equal(ColorConst.ButtonHighLightBlueColor.r, icon.color.r, 3);
            fx.OnPointerUp(null);
            Run(0.25f);
            Assert.Equal(1, text.color.r, 3);
            Assert.Equal(1, icon.color.r, 3);
        }

        [Fact]
        public void ToggleSwitchShowsTheFirstWindowAtStartThenEachWindowWhoseToggleIsOn()
        {
            GameObject panel = Object.Instantiate(Resources.Load<GameObject>("TestPrefabs/ToggleSwitch"));
            Run(0.05f);
            Transform windows = panel.transform.Find("Windows");
            bool[] Shown() { return Enumerable.Range(0, 3).Select(i => windows.GetChild(i).gameObject.activeSelf).ToArray(); }
            Assert.Equal(new[] { true, false, false }, Shown());
            // Each window follows its own toggle. Turning C on shows the third window and leaves
            // the first, and clicking A, which starts on, turns it off and hides the first.
            Click("ToggleSwitch(Clone)/Toggles/C");
            Assert.Equal(new[] { true, false, true }, Shown());
            Click("ToggleSwitch(Clone)/Toggles/A");
            Assert.Equal(new[] { false, false, true }, Shown());
        }

        [Fact]
        public void ArtMapGrowsEveryChildOfItsRootsFromZeroWhenEnabled()
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(ServerFile("assets.example/ARGuide/AssetBundles/AndroidAssetBundles/senadosquare.unity3d"));
            GameObject map = Object.Instantiate(bundle.LoadAsset<GameObject>("senadosquarecontent"));
            Transform square = map.transform.Find("Lands/Square"), tree = map.transform.Find("Trees/Tree2");
            // Children of the map roots start at scale 0 and grow to their set sizes, 1.5 and 0.8,
            // within 1.3 s.
            Assert.Equal(0, square.localScale.x);
            Run(1.3f);
            Assert.Equal(1.5f, square.localScale.x, 3);
            Assert.Equal(0.8f, tree.localScale.x, 3);

            // Disabling and re-enabling resets them to 0, and the growth runs again.
            map.SetActive(false);
            map.SetActive(true);
            Assert.Equal(0, tree.localScale.x);
            Run(1.3f);
            Assert.Equal(0.8f, tree.localScale.x, 3);
        }
    }
}
