/*
 * Singleton module that binds the test panel prefab to the view layer and lets other code trigger
 * the panel's image-target listing.
 */
using WelteVik.Core.Canvas;
using UnityEngine;
using Vuforia;

/// <summary>
/// 测试模块 - 单例
/// </summary>
public class TestModule : ModuleSingleton<TestModule>
{
    public TestModule()
    {
        InitPanel("Prefabs/UIModule/Test/TestPanel", PanelLayer.ViewLayer, PanelMode.Normal);
    }

    public override void Init()
    {
    }

    public void PrintImageTargets()
    {
        // The module's panel must exist and carry a TestPanel component; otherwise GetComponent
        // returns null and the call throws.
        panel.GetComponent<TestPanel>().PrintImageTargets();
    }

}
