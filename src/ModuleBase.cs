/*
 * Base for UI modules that each own one panel. A subclass records the prefab path, layer and mode
 * through InitPanel, and ShowPanel later loads that prefab and hands it to the canvas manager,
 * which fills the panel field. ClosePanel hides the panel but keeps the reference. A SceneExit
 * event clears the reference, so the next ShowPanel loads a fresh panel in the new scene.
 */
using UnityEngine;
using WelteVik.Core.Canvas;
using WelteVik.Core.Event;
using WelteVik.Core.Resource;

public abstract class ModuleBase
{
    protected GameObject panel;
    //记录模块显示出的界面的参数
    protected string currentPanelPath;
    protected PanelMode currentPanelMode;
    protected PanelLayer currentPanelLayer;

    public abstract void Init();

    public ModuleBase()
    {
        // Every module instance registers for scene exit as soon as it is constructed.
        Singleton<EventBus>.Instance.Register(EventID.SceneExit, OnSceneExit);
    }

    public void ShowPanel()
    {
        this.OnShowPanel();
        // The OnShowPanel hook runs on every call, but loading happens only when no panel is held,
        // so an existing panel is not shown again here.
        if (panel == null)
        {
            CreatePanel();
        }
    }

    protected virtual void OnShowPanel()
    { }

    //加载界面预制体并显示
    private void CreatePanel()
    {
        //使用资源管理器加载预制体资源
        Singleton<ResourcesManager>.Instance.LoadAsset(
            currentPanelPath, (GameObject go) =>
            {
                // panel is passed by ref so the canvas manager can store the instantiated panel in
                // this module's field.
                Singleton<UICanvasManager>.Instance.ShowPanel(
                    ref panel, go, currentPanelLayer, currentPanelMode, false, false); 
            }, false, true);
    }

    /// <summary>
    /// Call this from the subclass constructor before ShowPanel, because CreatePanel reads these
    /// three fields; the defaults are ViewLayer and Normal.
    /// </summary>
    protected void InitPanel(string panelPath, PanelLayer layer = PanelLayer.ViewLayer, PanelMode panelMode = PanelMode.Normal)
    {
        currentPanelPath = panelPath;
        currentPanelLayer = layer;
        currentPanelMode = panelMode;
    }

    public void ClosePanel()
    {
        OnClosePanel();
        // The reference is kept after hiding, so IsPanelExist stays true and ShowPanel will not
        // reload the prefab.
        if (panel != null)
            panel.GetComponent<IPanel>().HidePanel(true);
    }

    protected virtual void OnClosePanel()
    { }
    public bool IsPanelExist()
    {
        return panel != null;
    }
        
    public void OnSceneExit(EventParameters param)
    {
        // Clearing the reference makes IsPanelExist false and lets ShowPanel load a new panel
        // after the scene changes.
        panel = null;
    }
}
