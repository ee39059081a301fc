/// <summary>
/// 界面接口：UICanvasManager与模块通过它显示和关闭界面
/// </summary>
public interface IPanel
{
    void ShowPanel();

    /// <summary>
    /// destroyAfterAnimation defaults to true when a caller omits it.
    /// </summary>
    void HidePanel(bool destroyAfterAnimation = true);
}
