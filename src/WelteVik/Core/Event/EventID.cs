/*
 * Declaration order fixes each identifier's integer value, so inserting one renumbers those after
 * it.
 */
namespace WelteVik.Core.Event
{
    public enum EventID
    {
        SceneExit,
        CanvasBlackMaskFade,
        ShowUICanvasLoadingMask,
        HideUICanvasLoadingMask,
        ARTargetFound,
        ARTargetLost,
        VideoButtonClick,
        ShowTextIntroducePanel,
        CloseTextIntroducePanel
    }
}
