/*
 * Loads assets synchronously from Unity's Resources folders, one overload per type. Each overload
 * logs a type-specific message when the load returns null and then passes the result, null
 * included, to the callback before returning.
 */
using UnityEngine;

public class ResourcesLoader : LoaderBase
{
    public override void LoadAsset(string assetPath, System.Action<GameObject> action)
    {
        // assetPath is relative to a Resources folder and has no file extension, as Resources.Load
        // requires; a path naming an asset of another type also yields null.
        GameObject go = Resources.Load<GameObject>(assetPath);
        if (go == null)
        {
            Debug.Log("[" + this.GetType() + "] load Prefab Error : " + assetPath);
        }

        // The callback runs on the caller's stack, so ResourcesManager's cache entry exists by the
        // time its LoadAsset returns.
        action(go);
    }

    public override void LoadAsset(string assetPath, System.Action<AudioClip> action)
    {
        AudioClip go = Resources.Load<AudioClip>(assetPath);
        if (go == null)
        {
            Debug.Log("[" + this.GetType() + "] load Clip Error : " + assetPath);
        }

        action(go);
    }

    public override void LoadAsset(string assetPath, System.Action<Sprite> action)
    {
        Sprite go = Resources.Load<Sprite>(assetPath);
        if (go == null)
        {
            Debug.Log("[" + this.GetType() + "] load Sprite Error : " + assetPath);
        }

        action(go);
    }

    public override void LoadAsset(string assetPath, System.Action<Texture> action)
    {
        Texture go = Resources.Load<Texture>(assetPath);
        if (go == null)
        {
            Debug.Log("[" + this.GetType() + "] load Texture Error : " + assetPath);
        }

        action(go);
    }

    public override void LoadAsset(string assetPath, System.Action<Material> action)
    {
        Material go = Resources.Load<Material>(assetPath);
        if (go == null)
        {
            Debug.Log("[" + this.GetType() + "] load Material Error : " + assetPath);
        }

        action(go);
    }
}
