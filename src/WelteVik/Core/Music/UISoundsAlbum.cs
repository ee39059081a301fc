/*
 * Maps UI sound types to Resources paths and preloads each clip into a cache during Init.
 * GetUISounds returns a cached clip or loads it on demand, returning it only if the load callback
 * ran before LoadAsset returned. Before Init both tables are null, so GetUISounds throws.
 */
using System.Collections.Generic;
using UnityEngine;
using WelteVik.Core.Resource;

namespace WelteVik.Core.Music
{
    public class UISoundsAlbum : Singleton<UISoundsAlbum>
    {
        private Dictionary<UISoundsType, string> fxSoundPaths;
        private Dictionary<UISoundsType, AudioClip> fxSounds;

        public UISoundsAlbum()
        {

        }

        public void Init()
        {
            // Paths must exist before caching, since CacheUISounds loads by walking the path
            // table.
            InitUISoundsPath();
            CacheUISounds();
        }

        /// <summary>
        /// 初始化界面音效路径
        /// </summary>
        private void InitUISoundsPath()
        {
            // Both tables are rebuilt on each Init, so repeating it does not hit duplicate keys.
            fxSoundPaths = new Dictionary<UISoundsType, string>();
            //界面音效路径
            fxSoundPaths.Add(UISoundsType.ButtonClick, "Audios/UIFxSounds/ButtonClick");
        }

        //缓存界面音效
        private void CacheUISounds()
        {
            fxSounds = new Dictionary<UISoundsType, AudioClip>();

            foreach (var item in fxSoundPaths)
            {
                ResourcesManager.Instance.LoadAsset(item.Value, (clip) =>
                {
                    fxSounds.Add(item.Key, clip);
                }, false);
            }
        }

        /// <summary>
        /// 获取界面音效
        /// </summary>
        /// <param name="fxType">Fx type.</param>
        public AudioClip GetUISounds(UISoundsType fxType)
        {
            if (fxSounds.ContainsKey(fxType))
            {
                return fxSounds[fxType];
            }

            string clipPath = fxSoundPaths[fxType];

            ResourcesManager.Instance.LoadAsset(clipPath, (clip) =>
            {
                fxSounds.Add(fxType, clip);
            }, false);

            return fxSounds[fxType];
        }
    }

}
