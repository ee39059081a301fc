using WelteVik.Core.Event;
using UnityEngine;

//任何部分希望操作panel，都要继承panelbase
public abstract class PanelBase : MonoBehaviour, IPanel
{

    /// <summary>
    /// This Awake is non-virtual and empty; a derived Awake with the same name hides it rather than
    /// overriding it.
    /// </summary>
    protected void Awake()
    {

    }


    /// <summary>
    /// Nothing updates IsOpen.
    /// </summary>
    public bool IsOpen { get; set; }

    /// <summary>
    /// 关闭自己
    /// </summary>
    public abstract void HidePanel(bool destroyAfterAnimation = true);

    /// <summary>
    /// 显示自己
    /// </summary>
    public abstract void ShowPanel();

    /// <summary>
    /// 当睡眠的panel被唤醒的时候调用
    /// </summary>
    protected abstract void OnSleepWakeup(EventParameters param);

    protected void OnDestroy()
    {

    }
}
