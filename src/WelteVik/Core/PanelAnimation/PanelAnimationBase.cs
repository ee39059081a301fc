/*
 * Holds the panel and duration that the concrete open and close animations share, plus the destroy
 * step they attach to a finished close sequence.
 */
using DG.Tweening;
using UnityEngine;

namespace WelteVik.Core.PanelAnimation
{
    /// <summary>
    /// 所有面板动画的基类
    /// </summary>
    public abstract class PanelAnimationBase
    {
        //动画的总时间
        protected float duration;

        //执行动画的面板
        protected GameObject panel;

        //播放打开动画
        public abstract void PlayOpen();

        //播放关闭动画
        public abstract void PlayClose(bool destroyAfterAnimation);

        /// <summary>
        /// 销毁Panel
        /// </summary>
        protected void DestroyPanel()
        {
            // DestroyImmediate removes the panel and all of its children at once, inside the
            // completion callback.
            Object.DestroyImmediate(panel);
        }
    }
}
