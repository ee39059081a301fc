/*
 * Maps each background music type to a Resources path and caches loaded clips by type.
 * GetBackgroundMusic returns the cached clip, or loads it through ResourcesManager and then reads
 * the cache. A freshly loaded clip is therefore returned only if the load callback ran before
 * LoadAsset returned; otherwise the final lookup throws.
 */
using System.Collections.Generic;
using UnityEngine;
using WelteVik.Core.Resource;

namespace WelteVik.Core.Music
{
    /// <summary>
    /// 背景音乐唱片集
    /// </summary>
    public class BackgroundMusicAlbum : Singleton<BackgroundMusicAlbum>
    {
        //背景音乐
        private Dictionary<BackgroundMusicType, string> backgroundMusicPaths;
        private Dictionary<BackgroundMusicType, AudioClip> backgroundMusics;

        public BackgroundMusicAlbum()
        {
            backgroundMusicPaths = new Dictionary<BackgroundMusicType, string>();
            backgroundMusics = new Dictionary<BackgroundMusicType, AudioClip>();
        }

        public void Init()
        {
            // Calling Init twice throws, because Dictionary.Add rejects the existing key;
            // MusicManager guards with its isInited flag.
            InitBackgroundMusic();
        }

        private void InitBackgroundMusic()
        {
            //背景音乐路径
            backgroundMusicPaths.Add(BackgroundMusicType.BGM_PSC, "Audios/BackgroundMusics/BGM_PSC");
        }

        /// <summary>
        /// 取出背景音乐
        /// </summary>
        /// <param name="musicType">Music type.</param>
        public AudioClip GetBackgroundMusic(BackgroundMusicType musicType)
        {
            if (backgroundMusics.ContainsKey(musicType))
            {
                return backgroundMusics[musicType];
            }

            // Throws KeyNotFoundException for a type with no path, including every type before
            // Init.
            string clipPath = backgroundMusicPaths[musicType];

            ResourcesManager.Instance.LoadAsset(clipPath, (clip) =>
            {
                backgroundMusics.Add(musicType, clip);
            }, false);

            return backgroundMusics[musicType];
        }
    }

}
