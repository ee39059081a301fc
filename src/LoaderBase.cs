/*
 * Contract for asset loaders: one LoadAsset overload per asset type, each handing its result to a
 * callback; ResourcesManager holds one and caches what it returns.
 */
using UnityEngine;

public abstract class LoaderBase
{
    /// <summary>
    /// The default body is empty, so a subclass that does not override it never calls the callback.
    /// </summary>
    public virtual void LoadAssetFromAssetBundle(string assetBundlePath, string assetPath,
        System.Action<GameObject> callback = null)
    {
    }

    public abstract void LoadAsset(string assetPath, System.Action<GameObject> action);
    public abstract void LoadAsset(string assetPath, System.Action<AudioClip> action);
    public abstract void LoadAsset(string assetPath, System.Action<Sprite> action);
    public abstract void LoadAsset(string assetPath, System.Action<Texture> action);
    public abstract void LoadAsset(string assetPath, System.Action<Material> action);
}
