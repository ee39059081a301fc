using System.Collections;
using UnityEngine;
using WelteVik.Core.Const;
using UnityEngine.Video;

public class BundleLoader : MonoSingleton<BundleLoader>
{
    public string GetPlatformStreamingPrefix()
    {
        string path = string.Empty;
#if UNITY_ANDROID
        path = "file://";
#else
        path = "file://";
#endif
        return path;
    }

    public void LoadAssetFromAssetBundle(string assetBundleName, string assetPath,
        System.Action<GameObject> callback = null)
    {
        LoadFromAssetBundleThroughFile(assetBundleName, assetPath, callback);
    }

    private IEnumerator LoadAssetThroughWWW(string assetBundleName, string assetName,
        System.Action<GameObject> callback = null)
    {
        string path = GetPlatformStreamingPrefix() + Application.persistentDataPath + "/" + assetBundleName;
        WWW www = new WWW(path);
        yield return www;
        var bundle = www.assetBundle;
        string[] allAssetNames = bundle.GetAllAssetNames();
        GameObject prefab = bundle.LoadAsset<GameObject>(assetName.ToLower());
        bundle.Unload(false);
        if (prefab == null)
        {
            Debug.Log("[AssetBundleLoader] load Prefab Error : " + assetName.ToLower());
        }

        callback(prefab);
    }

    private void LoadFromAssetBundleThroughFile(string assetBundleName, string assetName,
        System.Action<GameObject> callback = null)
    {
        string path = Application.persistentDataPath + "/" + assetBundleName;
        var bundle = AssetBundle.LoadFromFile(path);
        string[] allAssetNames = bundle.GetAllAssetNames();

        for (int i = 0; i < allAssetNames.Length; i++)
        {
            Debug.Log("[" + this.GetType() + "] LoadFromAssetBundleThroughFile() allAssetNames[" + i + "]：" +
                      allAssetNames[i]);
        }

        GameObject prefab = bundle.LoadAsset<GameObject>(assetName.ToLower());
        bundle.Unload(false);
        if (prefab == null)
        {
            Debug.Log("[AssetBundleLoader] load Prefab Error : " + assetName.ToLower());
        }

        callback(prefab);
    }

    private void LoadFromAssetBundleFromEditor(string assetBundleName, string assetName,
        System.Action<GameObject> callback = null)
    {
        string path = PathConst.AndroidAssetBundlesFolderName + "/";
        path = Application.dataPath + "/" + PathConst.PackedAssetBundlesFolderName + "/" + path + assetBundleName;
        var bundle = AssetBundle.LoadFromFile(path);
        string[] allAssetNames = bundle.GetAllAssetNames();

        for (int i = 0; i < allAssetNames.Length; i++)
        {
            Debug.Log("[" + this.GetType() + "] LoadFromAssetBundleThroughFile() allAssetNames[" + i + "]：" +
                      allAssetNames[i]);
        }

        GameObject prefab = bundle.LoadAsset<GameObject>(assetName.ToLower());
        bundle.Unload(false);
        if (prefab == null)
        {
            Debug.Log("[AssetBundleLoader] load Prefab Error : " + assetName.ToLower());
        }

        callback(prefab);
    }

    public void LoadAssetFromAssetBundle(string assetBundleName, string assetPath,
        System.Action<VideoClip> callback = null)
    {
        StartCoroutine(LoadAssetThroughWWW(assetBundleName, assetPath, callback));
    }

    private IEnumerator LoadAssetThroughWWW(string assetBundleName, string assetName,
        System.Action<VideoClip> callback = null)
    {
        string path = GetPlatformStreamingPrefix() + Application.persistentDataPath + "/" + assetBundleName;
        WWW www = new WWW(path);
        yield return www;
        var bundle = www.assetBundle;
        string[] allAssetNames = bundle.GetAllAssetNames();
        VideoClip video = bundle.LoadAsset<VideoClip>(assetName.ToLower());
        bundle.Unload(false);
        if (video == null)
        {
            Debug.Log("[AssetBundleLoader] load Prefab Error : " + assetName.ToLower());
        }

        callback(video);
    }
}
