/*
 * Main menu panel that quits the app on a double Escape press, keeps the Vuforia camera on
 * continuous autofocus, and dismisses the loading screen once it starts. The first Escape shows an
 * exit hint, and a second Escape while the hint is visible quits. Update hides the hint again once
 * it has been visible for more than two seconds. The hint's visibility is the Text component's
 * enabled flag, which Update and the show, hide and check helpers all read or write.
 */
using WelteVik.Core.Panel;
using WelteVik.UIModule.Loading;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace WelteVik.UIModule.MainMenu
{
    public class MainMenuPanel : MainMenuModulePanelBase
    {
        [SerializeField]
        private Text exitTipText;
        [SerializeField]
        private Button backButton;

        private string exitTip = "再 按 壹 次 返 回 鍵 退 出 萬 遊 寶 A R";
        private float timer;

        private void Awake()
        {
            base.Awake();
            exitTipText.text = exitTip;
            backButton.onClick.AddListener(OnBackClick);
            // The back button starts hidden; the Escape path reaches the same quit handler.
            backButton.gameObject.SetActive(false);
            HideExitTip();

            // Both callbacks go to the Vuforia controller singleton, so the focus mode is applied
            // at startup and reapplied on every resume.
            VuforiaARController.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
            VuforiaARController.Instance.RegisterOnPauseCallback(OnPaused);
        }

        /// <summary>
        /// 当VuforiaARController启动后调用这个回调
        /// </summary>
        private void OnVuforiaStarted()
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }

        /// <summary>
        /// 当Vuforia被暂停或恢复时被调用
        /// </summary>
        /// <param name="paused"></param>
        private void OnPaused(bool paused)
        {
            if (!paused) //关闭暂停时
            {
                //当恢复Vuforia时，又被设置成原始焦距
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!IsExitTipShowed())
                {
                    ShowExitTip();
                }
                else
                {
                    OnBackClick();
                }
            }

            if (IsExitTipShowed())
            {
                timer += Time.deltaTime;
                // The timer advances only while the hint is visible and is cleared when it hides,
                // so a second Escape within about two seconds of the first quits, and a later one
                // just shows the hint again.
                if (timer > 2)
                {
                    HideExitTip();
                    timer = 0;
                }
            }
        }

        private void Start()
        {
            //隐藏Loading
            ModuleSingleton<LoadingModule>.Instance.CanDisappear();

            HideExitTip();

            CallAndroidHideSplash();
        }

        private void CallAndroidHideSplash()
        {
        }

        void ShowExitTip()
        {
            exitTipText.enabled = true;
        }

        void HideExitTip()
        {
            exitTipText.enabled = false;
        }

        bool IsExitTipShowed()
        {
            return exitTipText.enabled;
        }

        void OnBackClick()
        {
            // Application.Quit has no effect while running in the editor.
            Application.Quit();
        }

        void BackToAndroidNative()
        {
            // Looks up a Java class through JNI, reads its static mActivity field and calls
            // handleBackClick on it; this only works on Android.
            AndroidJavaClass jc = new AndroidJavaClass("com.garledor.hotelmobile._activity.UnityActivity");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("mActivity");
            jo.Call("handleBackClick");

        }

        void BackToIOSNative()
        {
        }
    }
}
