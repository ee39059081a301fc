/*
 * Popup that displays the introduction text held by the module and announces its opening and
 * closing on the event bus. Awake copies the scene name and text into the UI and starts a
 * coroutine that switches the content's ContentSizeFitter off and on. That makes the scroll
 * content resize to the new text, so the scroll range matches it. Start posts the show event and
 * OnDestroy posts the close event, giving listeners one pair per panel instance.
 */
using System.Collections;
using WelteVik.Core.Const;
using WelteVik.Core.Event;
using WelteVik.Core.Panel;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.UIModule.TextIntroduce
{
    /// <summary>
    /// 文字简介弹窗规则：
    /// 点击简介按钮弹出窗口，连同的界面的景区简介
    /// 给scrollViewContent添加ContentSizeFilter来动态获取长度，以期正确的滚动范围
    /// </summary>
    public class TextIntroducePanel : MiddlePanelBase
    {
        [SerializeField] private GameObject scrollViewContent;
        [SerializeField] private Text sceneTitleText;
        [SerializeField] private Text introduceText;

        private void Awake()
        {
            base.Awake();
            //显示文字介绍
            ShowTextIntroduce();
        }

        private void Start()
        {
            // Posted in Start, after Awake has already filled in the title and text.
            EventBus.Instance.Post(EventID.ShowTextIntroducePanel);
        }

        /// <summary>
        /// 显示文字简介内容
        /// </summary>
        public void ShowTextIntroduce()
        {
            string currentSceneName = ModuleSingleton<TextIntroduceModule>.Instance.CurrentSceneName;
            sceneTitleText.text = currentSceneName;

            string introduce = ModuleSingleton<TextIntroduceModule>.Instance.CurrentIntroduce;
            introduceText.text = introduce;

            //令scrollViewContent等待一段时间后，动态调整scrollView滚动范围
            StartCoroutine(FitContentSize());
        }

        /// <summary>
        /// 在scrollViewContent等待一小段时间后
        /// 调整scrollViewContent的contentSizefitter 组件来动态匹配Content的大小
        /// </summary>
        /// <returns></returns>
        IEnumerator FitContentSize()
        {
            //使scrollViewContent生成内容时，等待0.25秒
            yield return new WaitForSeconds(0.25f);
            //关闭Component
            scrollViewContent.GetComponent<ContentSizeFitter>().enabled = false;
            // Disabling and re-enabling the fitter across a frame boundary makes it recalculate
            // the content size from the text that has just been laid out.
            yield return new WaitForEndOfFrame();
            //开启Component，使Content大小适应字体大小
            scrollViewContent.GetComponent<ContentSizeFitter>().enabled = true;
        }

        private void OnDestroy()
        {
            EventBus.Instance.Post(EventID.CloseTextIntroducePanel);
        }

    }
}
