using UnityEngine;

namespace WelteVik.Core.Const
{
    /// <summary>
    /// Animation durations in seconds.
    /// </summary>
    public class TimeConst
    {
        /// <summary>
        /// 中等Panel出现和消失的动效时间
        /// </summary>
        public const float MiddlePanelAnimDuration = 0.15f;

        /// <summary>
        /// 子Panel出现和消失的动效时间
        /// </summary>
        public const float ChildPanelAnimDuration = 0.2f;

        /// <summary>
        /// Loading界面淡入淡出的时间
        /// </summary>
        public const float LoadingCanvasFadeDuration = 0.3f;

        /// <summary>
        /// 切换音乐地方交叉淡化的时间
        /// </summary>
        public const float MusicCrossFadeDuration = 0.15f;

        /// <summary>
        /// 下载进度条淡入动效
        /// </summary>
        public const float DownloadProgressFadeInDuration = 0.2f;

        /// <summary>
        /// 下载进度条淡出动效
        /// </summary>
        public const float DownloadProgressFadeOutDuration = 0.1f;

        /// <summary>
        /// “图我所想”结果界面弹出时间
        /// </summary>
        public const float ArtMapPopupDuration = 1f;

        /// <summary>
        /// “图我所想”结果界面弹出时间
        /// </summary>
        public const float ArtMapPopup = 0.2f;
    }
}
