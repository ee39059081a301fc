/*
 * Tests the popup manager's three kinds of message on the tip layer: timed tips, single-button
 * warnings and confirm/cancel dialogs. Each test opens a popup through PopupMessageManager and
 * finds its instance by path under TipLayer. It then clicks buttons or the mask and advances time
 * to check texts, callbacks, fades and destruction.
 */
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.PopupMessage;
using Xunit;

namespace WelteVikAR.Tests
{
    public class PopupTests : AppTest
    {
        /// <summary>
        /// Full paths of the three popup instances under the tip layer.
        /// </summary>
        private const string Tip = "UICanvas/TipLayer/PopupMessageTipWindow(Clone)";
        private const string Warning = "UICanvas/TipLayer/PopupMessageWarningPanel(Clone)";
        private const string Dialog = "UICanvas/TipLayer/PopupMessageDialogPanel(Clone)";

        [Theory]
        [InlineData(TipPosition.Top, "Top")]
        [InlineData(TipPosition.Middle, "Middle")]
        [InlineData(TipPosition.Bottom, "Bottom")]
        public void TipMovesToItsAnchorFadesInWaitsFadesOutAndDestroysItself(TipPosition position, string anchor)
        {
            // The text goes under the child named after the position. For a 1 s tip the alpha is 0
            // at first and 1 after 0.4 s; at 1.5 s (0.4 + 1.1) it is fading, and by 1.7 s the tip
            // is destroyed.
            PopupMessageManager.Instance.ShowTip("提示", position, 1f);
            CanvasGroup group = Find(Tip).GetComponent<CanvasGroup>();
            Assert.Equal("提示", Find(Tip + "/" + anchor + "/Background/Text").GetComponent<Text>().text);
            Assert.Equal(0, group.alpha);
            Run(0.4f);
            Assert.Equal(1, group.alpha);
            Run(1.1f);
            Assert.True(group.alpha < 1);
            Run(0.2f);
            Assert.Null(Find(Tip));
        }

        [Fact]
        public void NewTipReplacesTheOldOne()
        {
            PopupMessageManager.Instance.ShowTip("一", TipPosition.Bottom, 2f);
            GameObject first = Find(Tip);
            // A second tip destroys the open one within 0.1 s instead of stacking.
            PopupMessageManager.Instance.ShowTip("二", TipPosition.Bottom, 2f);
            Run(0.1f);
            Assert.True(first == null);
            Assert.Equal("二", Find(Tip + "/Bottom/Background/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void WarningShowsItsTextsRunsTheCallbackAndIsReusedWhileOpen()
        {
            int called = 0;
            PopupMessageManager.Instance.ShowWarning("标题", "内容", "确定", () => called++);
            GameObject first = Find(Warning);
            Assert.Equal("标题", Find(Warning + "/Window/Title").GetComponent<Text>().text);
            Assert.Equal("内容", Find(Warning + "/Window/Content").GetComponent<Text>().text);
            Assert.Equal("确定", Find(Warning + "/Window/CloseButton/Text").GetComponent<Text>().text);
            // While a warning is open, another call reuses the instance. The final count of 10
            // shows the later callback replaced the first.
            PopupMessageManager.Instance.ShowWarning("标题二", "内容", "确定", () => called += 10);
            Assert.Same(first, Find(Warning));

            // Clicking a warning's mask neither closes it nor runs its callback.
            Click(Warning + "/PanelMask(Clone)");
            Run(0.3f);
            Assert.Equal(0, called);
            Assert.NotNull(Find(Warning));

            Click(Warning + "/Window/CloseButton");
            Run(0.3f);
            Assert.Equal(10, called);
            Assert.Null(Find(Warning));
            // Once closed, the next warning is a new instance, and the callback may be left out.
            PopupMessageManager.Instance.ShowWarning("标题", "内容", "确定");
            Assert.NotSame(first, Find(Warning));
        }

        [Fact]
        public void DialogAnswersTrueOnConfirmFalseOnCancelAndClosesButNotOnItsMask()
        {
            bool? answer = null;
            PopupMessageManager.Instance.ShowDialog("标题", "内容", "好的", ok => answer = ok);
            Assert.Equal("好的", Find(Dialog + "/Window/ConfirmButton/Text").GetComponent<Text>().text);
            // The dialog's mask does nothing; only Confirm (true) or Cancel (false) answers and
            // closes it.
            Click(Dialog + "/PanelMask(Clone)");
            Run(0.3f);
            Assert.Null(answer);
            Click(Dialog + "/Window/ConfirmButton");
            Run(0.3f);
            Assert.True(answer);
            Assert.Null(Find(Dialog));

            PopupMessageManager.Instance.ShowDialog("标题", "内容", "好的", ok => answer = ok);
            Click(Dialog + "/Window/CancelButton");
            Run(0.3f);
            Assert.False(answer);
            Assert.Null(Find(Dialog));
        }

        [Fact]
        public void DialogOpenedFromAConfirmCallbackStaysOpen()
        {
            // The confirm callback opens a second dialog, and closing the first must leave it open
            // and fully visible.
            PopupMessageManager.Instance.ShowDialog("标题", "内容", "好的",
                ok => PopupMessageManager.Instance.ShowDialog("下一步", "内容", "好的", null));
            Run(0.3f);
            Click(Dialog + "/Window/ConfirmButton");
            Run(0.3f);
            Assert.Equal("下一步", Find(Dialog + "/Window/Title").GetComponent<Text>().text);
            Assert.Equal(1, Find(Dialog + "/Window").GetComponent<CanvasGroup>().alpha);
        }
    }
}
