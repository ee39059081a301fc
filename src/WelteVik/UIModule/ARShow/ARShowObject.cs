using UnityEngine;
using WelteVik.Core.Resource;
using WelteVik.Core.Download;
using WelteVik.Core.Event;
using WelteVik.Core.Const;
using System.IO; 

namespace WelteVik.UIModule.ARShow
{
    public class ARShowObject : MonoBehaviour
    {
        private ARShowInfo _currentARShowInfo;

        public GameObject prefab;

        public ARShowInfo CurrentARShowInfo
        {
            get
            {
                return _currentARShowInfo;
            }
        }

        private void Awake()
        {
            Singleton<EventBus>.Instance.Register(EventID.VideoButtonClick, OnVideoButtonClick);
        }

        public void Init(ARShowInfo info)
        {
            _currentARShowInfo = info;
        }

        public void ShowARContent()
        {
            if (prefab == null)
            {
                CheckAssetBundleExist();
            }
            else
            {
                PlayEffect();
            }
        }

        private void CheckAssetBundleExist()
        {
            if (!IsAssetBundleInsideDataPath(CurrentARShowInfo.AssetBundleName))
            {
                Debug.LogWarning("AssetBundle name outside data path: " + CurrentARShowInfo.AssetBundleName);
                return;
            }

            if (File.Exists(Application.persistentDataPath + "/" + CurrentARShowInfo.AssetBundleName))
            {
                CheckAssetBundleNeedUpdate();
            }
            else
            {
                DownloadAssetBundle();
            }
        }

        private static bool IsAssetBundleInsideDataPath(string assetBundleName)
        {
            if (string.IsNullOrEmpty(assetBundleName))
            {
                return false;
            }
            string baseDir = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, assetBundleName));
            return fullPath.StartsWith(baseDir, System.StringComparison.Ordinal);
        }

        private void CheckAssetBundleNeedUpdate()
        {
            string md5 = string.Empty;
#if UNITY_ANDROID
            md5 = CurrentARShowInfo.AndroidAssetBundleFileMD5;
#elif UNITY_IOS
	        md5 = CurrentARShowInfo.IOSAssetBundleFileMD5;
#else
            md5 = CurrentARShowInfo.AndroidAssetBundleFileMD5;
#endif
            string currentAssetBundleFileMD5 = HashUtils.GetFileMD5(Application.persistentDataPath + "/" + CurrentARShowInfo.AssetBundleName);
            if (currentAssetBundleFileMD5.Equals(md5))
            {
                CreatePrefabFromAssetBundle();
            }
            else
            {
                DownloadAssetBundle();
            }
        }

        private void DownloadAssetBundle()
        {
            MonoSingleton<DownloadManager>.Instance.DownloadAssetBundle(CurrentARShowInfo.AssetBundleName,
                                                                        CreatePrefabFromAssetBundle);
        }

        private void CreatePrefabFromAssetBundle()
        {
            if (prefab == null)
            {
                Singleton<ResourcesManager>.Instance.LoadAssetFromAssetBundle(CurrentARShowInfo.AssetBundleName, 
                                                                              CurrentARShowInfo.SourceFileName, 
                                                                              (GameObject go) =>
                { 
                    prefab = Instantiate<GameObject>(go); 
                    prefab.transform.SetParent(transform, false);
                });
            }
            else
            {
            } 
        }

        private void PlayEffect()
        {
        }

        private void LoadPrefabFromEditor()
        {
            if (prefab == null)
            {
                Singleton<ResourcesManager>.Instance.LoadAssetFromAssetBundle(CurrentARShowInfo.AssetBundleName, 
                                                                              CurrentARShowInfo.SourceFileName, (GameObject go) =>
                { 
                    prefab = Instantiate<GameObject>(go);
                    prefab.transform.SetParent(transform, false);
                }); 
                
            }
            else
            {
            } 
        }

        #region "Event Handlers"

        private void OnVideoButtonClick(EventParameters param)
        {
            if (CurrentARShowInfo != null && CurrentARShowInfo.ShowVideo)
            {
                UnityEngine.Video.VideoPlayer player = transform.GetComponentInChildren<UnityEngine.Video.VideoPlayer>();
                if (player != null)
                {
                    player.Stop();
                    player.Play();
                }
            }
        }

        #endregion
        

        private void OnDestroy()
        {
            Singleton<EventBus>.Instance.UnRegister(EventID.VideoButtonClick, OnVideoButtonClick);
        }
    }
}
