using UnityEngine;

namespace WelteVik.Core.Music
{
    /// <summary>
    /// 音效唱片集
    /// </summary>
    public class EffectSoundsAlbum : Singleton<EffectSoundsAlbum>
    {
        /// <summary>
        /// Has no state and no members besides this constructor.
        /// </summary>
        public EffectSoundsAlbum()
        { }
    }

}
