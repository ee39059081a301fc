/*
 * Debug panel whose button logs every Vuforia image target found in the scene and attaches two
 * Vuforia behaviours to each one.
 */
using WelteVik.Core.ARRecognize;
using WelteVik.Core.Panel;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class TestPanel : ChildMenuPanelBase
{
    public Button testButton;

    private void Awake()
    {
        base.Awake();
        testButton.onClick.AddListener(OnTestClick);
    }

    private void OnTestClick()
    {
        PrintImageTargets();
    }

    public void PrintImageTargets()
    {
        //打印imageTargets名称及游戏物体名称
        ImageTargetBehaviour[] imageTargets = FindObjectsOfType<ImageTargetBehaviour>();
        // The count covers only targets on active objects, since FindObjectsOfType skips inactive
        // ones.
        Debug.Log("当前共有imageTargets :" + imageTargets.Length + " 个");
        for (int i = 0; i < imageTargets.Length; i++)
        {
            Debug.Log("imageTarget[" + i + "] 游戏物体名称:" + imageTargets[i].name + ", ImageTarget名称: " + imageTargets[i].ImageTarget.Name);
            // Each call adds a new TurnOffBehaviour and a new LocalTargetBehaviour to every target
            // found.
            imageTargets[i].gameObject.AddComponent<TurnOffBehaviour>();
            imageTargets[i].gameObject.AddComponent<LocalTargetBehaviour>();
        }
    }
}
