/*
 * Singleton module that holds the scene name and introduction text for the text-introduction
 * popup. ShowTextIntroduce stores both and then shows the panel. The panel's Awake reads them back
 * through the read-only properties, so the values must be set before the panel is shown. Until the
 * first call, both properties return null.
 */
using WelteVik.Core.Canvas;
using WelteVik.UIModule.TextIntroduce;
using UnityEngine;

namespace WelteVik.UIModule.TextIntroduce
{
    /// <summary>
    /// 文字简介模块
    /// </summary>
    public class TextIntroduceModule : ModuleSingleton<TextIntroduceModule>
    {
        private string _introduce;
        private string _sceneName;

        public TextIntroduceModule()
        {
            InitPanel("Prefabs/UIModule/TextIntroduce/TextIntroducePanel", PanelLayer.ViewLayer, PanelMode.Normal);
        }
        /// <summary>
        /// 当前景区文字介绍内容
        /// </summary>
        public string CurrentIntroduce
        {
            get
            {
                return _introduce;
            }
        }
        
        /// <summary>
        /// 当前景区名称
        /// </summary>
        public string CurrentSceneName
        {
            get
            {
                return _sceneName;
            }
        }

        public override void Init()
        {
        }

        /// <summary>
        /// 显示文字介绍弹窗
        /// </summary>
        public void ShowTextIntroduce(string sceneName, string text)
        {
            // Assigned before ShowPanel so that a newly built panel picks up this scene's data
            // rather than the previous one.
            _sceneName = sceneName;
            _introduce = text;
            ShowPanel();
        }
    }
}
