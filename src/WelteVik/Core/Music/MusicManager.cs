/*
 * Owns two AudioSources on its own GameObject, one looping for background music and one for
 * one-shot effects, and fetches clips from the background music and UI sound albums. Init must run
 * before effects play, since UISoundsAlbum fills its tables only there. Cross-fades use a DOTween
 * volume fade. Changing the effect volume plays a click as feedback once initialized.
 */
using UnityEngine;
using DG.Tweening;
using WelteVik.Core.Const;

namespace WelteVik.Core.Music
{
    /// <summary>
    /// 音乐管理类
    /// </summary>
    public class MusicManager : MonoSingleton<MusicManager>
    {
        AudioSource musicSource;
        AudioSource fxSource;

        //是否初始化
        bool isInited;


        void Awake()
        {
            base.Awake();

            // The sources are created here, so the volume properties and play methods throw if
            // used before Awake.
            musicSource = gameObject.AddComponent<AudioSource>();
            fxSource = gameObject.AddComponent<AudioSource>();

            //初始化一些参数
            musicSource.loop = true;
            musicSource.playOnAwake = false;

            fxSource.loop = false;
            fxSource.playOnAwake = false;
        }


        /// <summary>
        /// 初始化音频系统
        /// </summary>
        public void Init()
        {
            // Guards the albums, whose Init adds dictionary keys and would throw if repeated.
            if (isInited)
            {
                return;
            }

            Singleton<BackgroundMusicAlbum>.Instance.Init();
            Singleton<UISoundsAlbum>.Instance.Init();

            isInited = true;
        }

        /// <summary>
        /// 背景音乐音量调节
        /// </summary>
        /// <value>0 - 1.</value>
        public float BackgroundMusicVolume
        {
            get
            {
                return musicSource.volume;
            }

            set
            {
                musicSource.volume = value;
            }
        }

        /// <summary>
        /// 音效音量调节
        /// </summary>
        /// <value>The F xVolume.</value>
        public float FXVolume
        {
            get
            {
                return fxSource.volume;
            }

            set
            {
                fxSource.volume = value;
            }
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="musicType">Music type.</param>
        public void PlayBackgroundMusic(BackgroundMusicType musicType)
        {
            // Switches immediately with no fade; PlayBackgroundMusicCrossFade does the faded
            // switch.
            musicSource.Stop();
            AudioClip clip = Singleton<BackgroundMusicAlbum>.Instance.GetBackgroundMusic(musicType);

            musicSource.clip = clip;
            musicSource.Play();
        }

        /// <summary>
        /// 切换背景音乐
        /// </summary>
        /// <param name="musicType">Music type.</param>
        public void PlayBackgroundMusicCrossFade(BackgroundMusicType musicType)
        {
            // Volume is captured before fading so it can be restored: at 0.8 the old track fades
            // to 0 over TimeConst.MusicCrossFadeDuration, then the new clip starts playing at 0.8.
            float musicVolume = musicSource.volume;
            //先淡出旧曲、再淡入新曲
            musicSource.DOFade(0, TimeConst.MusicCrossFadeDuration).OnComplete(() =>
            {
                //重新打碟
                AudioClip clip = Singleton<BackgroundMusicAlbum>.Instance.GetBackgroundMusic(musicType);
                musicSource.clip = clip;
                musicSource.volume = musicVolume;
                musicSource.Play();
            });
        }

        /// <summary>
        /// 播放UI音效
        /// </summary>
        /// <param name="fxType">Fx type.</param>
        public void PlayUISounds(UISoundsType fxType)
        {
            // Before UISoundsAlbum.Init this throws, because the album's tables are still null.
            AudioClip clip = Singleton<UISoundsAlbum>.Instance.GetUISounds(fxType);

            // PlayOneShot lets overlapping effects play without cutting each other off.
            fxSource.PlayOneShot(clip);
        }

        /// <summary>
        /// 停止背景音乐
        /// </summary>
        public void StopBackgroundMusic()
        {
            musicSource.Stop();
        }

        /// <summary>
        /// 改变背景音乐音量
        /// </summary>
        /// <param name="musicVolume">Music volume.</param>
        public void ChangeMusicVolume(float musicVolume)
        {
            musicSource.volume = musicVolume;
        }

        /// <summary>
        /// 改变音效音量
        /// </summary>
        /// <param name="fxVolume">Fx volume.</param>
        public void ChangeFxVolume(float fxVolume)
        {
            // The click plays only when the value really changes and Init has run, so repeated
            // calls with the same volume stay silent.
            if(fxVolume != fxSource.volume && isInited)
            {
                PlayUISounds(UISoundsType.ButtonClick);
            }
            fxSource.volume = fxVolume;
        }
    }

}
