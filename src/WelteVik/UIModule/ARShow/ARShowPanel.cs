/*
 * Drives the AR overlay panel from AR events. When a target is found, it shows the buttons and
 * scene title that the current ARShowInfo allows. When the target is lost, it hides every button
 * and falls back to the generic hint. While the text introduction panel is open, title changes are
 * held back, and isTargetFound decides which title returns when that panel closes.
 */
using System.Collections; 
using UnityEngine; 
using UnityEngine.UI;

 
using WelteVik.Core.Event;
using WelteVik.Core.Panel;
using WelteVik.UIModule.TextIntroduce;
using WelteVik.Core.PopupMessage;
using WelteVik.Core.ARRecognize;
using WelteVik.Core.Const;
using WelteVik.Core.Canvas;

namespace WelteVik.UIModule.ARShow
{
    public class ARShowPanel : MainMenuModulePanelBase
    {

        /// <summary>
        /// Parent of the scene title; it carries the ContentSizeFitter that
        /// FitSceneTitleBackgroundContentSize toggles.
        /// </summary>
        [SerializeField]
        GameObject SceneTitleRoot;

        [Header("文字")]
        [SerializeField]
        private Text normalTitleText;
        [SerializeField]
        private Text SceneTitleText;
        [SerializeField]
        private Text arShowTipText;

        [Header("按钮")]
        [SerializeField]
        private Button videoButton;
        [SerializeField]
        private Button effectButton;
        [SerializeField]
        private Button interactiveButton;
        [SerializeField]
        private Button introduceButton;

        //目标是否已经识别出
        private bool isTargetFound;

        //是否正在显示文本
        private bool isTextIntroducePanelShowing;

        //抬起相机显示的文本
        private string normalTitle = "掃 描 著 名 景 點 會 有 不 壹 樣 的 驚 喜...";

        public ARShowPanel() { }

        private void Awake()
        {
            base.Awake();

            // Every event registered here is unregistered in OnDestroy; keep the two lists matched
            // so no handler outlives the panel.
            Singleton<EventBus>.Instance.Register(EventID.ARTargetLost, OnTargetLost);
            Singleton<EventBus>.Instance.Register(EventID.ARTargetFound, OnTargetFound);
            Singleton<EventBus>.Instance.Register(EventID.ShowTextIntroducePanel, OnShowTextIntroducePanel);
            Singleton<EventBus>.Instance.Register(EventID.CloseTextIntroducePanel, OnCloseTextIntroducePanel);

            videoButton.onClick.AddListener(OnVideoButtonClick);
            effectButton.onClick.AddListener(OnEffectButtonClick);
            interactiveButton.onClick.AddListener(OnInteractiveButtonClick);
            introduceButton.onClick.AddListener(OnIntroduceButtonClick);
        }

        private void Start()
        {
            // Calling the lost handler with null sets the starting state: all buttons hidden and
            // the generic hint shown, unless the introduction panel is already open.
            OnTargetLost(null);
        }

        #region "UI Functions"

        public void ShowARShowTip(string tip)
        {
            arShowTipText.text = tip;
        }

        #endregion



        #region "Event Handlers"

        private void OnTargetFound(EventParameters param)
        {
            // With no current info only the title changes, and the buttons keep whatever state
            // OnTargetLost left them in.
            if (ModuleSingleton<ARShowModule>.Instance.CurrentARShowInfo != null)
            {
                // Example: ShowVideo true, ShowEffect false and ShowIntroduce true show the video
                // and introduce buttons and hide the effect button; interactiveButton is not
                // turned on here.
                videoButton.gameObject.SetActive(ModuleSingleton<ARShowModule>.Instance.CurrentARShowInfo.ShowVideo);
                effectButton.gameObject.SetActive(ModuleSingleton<ARShowModule>.Instance.CurrentARShowInfo.ShowEffect);
                introduceButton.gameObject.SetActive(ModuleSingleton<ARShowModule>.Instance.CurrentARShowInfo.ShowIntroduce);

                SceneTitleText.text = ModuleSingleton<ARShowModule>.Instance.CurrentARShowInfo.SceneName;

                if (!isTextIntroducePanelShowing)
                {
                    ShowSceneNameTitle();
                }
            }
            else if (!isTextIntroducePanelShowing)
            {
                ShowNormalTitle();
            }

            // Recorded so OnCloseTextIntroducePanel knows which title to restore.
            isTargetFound = true;
        }
        
        private void OnTargetLost(EventParameters param)
        {
            videoButton.gameObject.SetActive(false);
            effectButton.gameObject.SetActive(false);
            interactiveButton.gameObject.SetActive(false);
            introduceButton.gameObject.SetActive(false);

            if (!isTextIntroducePanelShowing)
            {
                ShowNormalTitle();
            }

            isTargetFound = false;
        }

        private void ShowNormalTitle()
        {
            normalTitleText.gameObject.SetActive(true);
            SceneTitleRoot.SetActive(false);
        }

        private IEnumerator FitSceneTitleBackgroundContentSize()
        {
            // Turning the fitter off and then on again across two frames makes it recompute the
            // title background size after SceneTitleText has changed.
            yield return new WaitForEndOfFrame();
            SceneTitleRoot.GetComponent<ContentSizeFitter>().enabled = false;
            yield return new WaitForEndOfFrame();
            SceneTitleRoot.GetComponent<ContentSizeFitter>().enabled = true;
        }

        private void ShowSceneNameTitle()
        {
            normalTitleText.gameObject.SetActive(false);
            SceneTitleRoot.SetActive(true);

            StartCoroutine(FitSceneTitleBackgroundContentSize());
        }

        private void OnShowTextIntroducePanel(EventParameters param)
        {
            // Both titles stay hidden while the introduction panel is open, whatever the target
            // state.
            isTextIntroducePanelShowing = true;

            normalTitleText.gameObject.SetActive(false);
            SceneTitleRoot.SetActive(false);
        }

        private void OnCloseTextIntroducePanel(EventParameters param)
        {
            isTextIntroducePanelShowing = false;
            // Example: if a target was found while the introduction was open, closing it shows the
            // scene title set by that found event; if no target is found, the generic hint
            // returns.
            SceneTitleRoot.SetActive(isTargetFound);
            normalTitleText.gameObject.SetActive(!isTargetFound);
        }

        #endregion


        #region "Button Click"

        private void OnVideoButtonClick()
        {
            // ARShowObject listens for this event and restarts the video player under it when its
            // info allows video.
            Singleton<EventBus>.Instance.Post(EventID.VideoButtonClick);
        }

        private void OnEffectButtonClick()
        {
            
        }

        private void OnInteractiveButtonClick()
        {
            
        }

        private void OnIntroduceButtonClick()
        {
            // Reads the module's current info at click time; the button is only made visible in
            // the found branch where that info was non-null.
            var arShowInfo = ModuleSingleton<ARShowModule>.Instance.CurrentARShowInfo;
            ModuleSingleton<TextIntroduceModule>.Instance.ShowTextIntroduce(arShowInfo.SceneName, arShowInfo.TextIntroduce);
        }

        #endregion


        private void OnDestroy()
        {
            Singleton<EventBus>.Instance.UnRegister(EventID.ARTargetLost, OnTargetLost);
            Singleton<EventBus>.Instance.UnRegister(EventID.ARTargetFound, OnTargetFound);
            Singleton<EventBus>.Instance.UnRegister(EventID.ShowTextIntroducePanel, OnShowTextIntroducePanel);
            Singleton<EventBus>.Instance.UnRegister(EventID.CloseTextIntroducePanel, OnCloseTextIntroducePanel);
        }
     
    }
}
