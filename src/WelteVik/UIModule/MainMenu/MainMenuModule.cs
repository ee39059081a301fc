/*
 * Singleton module that binds the main menu panel prefab to the view layer in normal mode; its
 * Init does nothing.
 */
using WelteVik.Core.Canvas;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;

namespace WelteVik.UIModule.MainMenu
{
    /// <summary>
    /// 主菜单模块 - 单例
    /// </summary>
    public class MainMenuModule : ModuleSingleton<MainMenuModule>
    {
        public MainMenuModule()
        {
            InitPanel("Prefabs/UIModule/MainMenu/MainMenuPanel", PanelLayer.ViewLayer, PanelMode.Normal);
        }

        public override void Init()
        {
        }
    }
}
