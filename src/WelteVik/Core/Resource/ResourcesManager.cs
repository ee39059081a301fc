/*
 * Front door for asset loading that remembers each loaded asset by path, with one dictionary per
 * asset type. Each LoadAsset overload answers from its dictionary when the path is there.
 * Otherwise it asks the ResourcesLoader, stores the result under the path and then calls back. The
 * two LoadAssetFromAssetBundle overloads do the same through BundleLoader. Nothing here removes
 * entries, so a loaded asset stays referenced for the life of this singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using WelteVik.Core.Event;

namespace WelteVik.Core.Resource
{
    public class ResourcesManager : Singleton<ResourcesManager>, IManager
    {
        #region API Property

        /// <summary>
        /// Typed as LoaderBase so the overloads below resolve by callback type; it is set to a
        /// ResourcesLoader in the constructor.
        /// </summary>
        private LoaderBase resourcesLoader;

        #endregion

        #region Cached Resources Property

        /// <summary>
        /// GameObjects from Resources and from bundles share this dictionary, keyed by asset path
        /// only. A path loaded one way is returned from cache when asked for the other way,
        /// whatever bundle name is given.
        /// </summary>
        private Dictionary<string, GameObject> cachedGameObjects;
        private Dictionary<string, AudioClip> cachedAudioClips;
        private Dictionary<string, Sprite> cachedSprites;
        private Dictionary<string, Texture> cachedTextures;
        private Dictionary<string, Material> cachedMaterials;
        private Dictionary<string, VideoClip> cachedVideoClips;

        #endregion

        public ResourcesManager()
        {
            resourcesLoader = new ResourcesLoader();
            cachedGameObjects = new Dictionary<string, GameObject>();
            cachedAudioClips = new Dictionary<string, AudioClip>();
            cachedSprites = new Dictionary<string, Sprite>();
            cachedTextures = new Dictionary<string, Texture>();
            cachedMaterials = new Dictionary<string, Material>();
            cachedVideoClips = new Dictionary<string, VideoClip>();
            // This runs when the singleton is constructed, so OnExitScene is registered for
            // SceneExit from the first use of Instance onward.
            EventBus.Instance.Register(EventID.SceneExit, OnExitScene, 0);
        }

        public void Init()
        {
            Debug.Log("[ResourcesManager] Init");
        }

        public void LoadAsset(string assetPath, System.Action<GameObject> callback = null,
            bool fromBundle = false, bool needCache = true)
        {
            // The Count test only skips the lookup on an empty cache; ContainsKey alone decides.
            // Example: the first call for a path misses, loads and caches the asset; a second call
            // returns the same object without touching the loader.
            if (cachedGameObjects.Count > 0 && cachedGameObjects.ContainsKey(assetPath))
            {
                callback(cachedGameObjects[assetPath]);
            }
            else
            {
                resourcesLoader.LoadAsset(assetPath, delegate(GameObject go)
                {
                    // A null load result is stored too, so later calls for that path get null from
                    // the cache without retrying. With ResourcesLoader this runs before LoadAsset
                    // returns.
                    cachedGameObjects.Add(assetPath, go);
                    callback(go);
                });
            }
        }

        public void LoadAsset(string assetPath, System.Action<AudioClip> callback = null,
            bool fromBundle = false, bool needCache = true)
        {
            if (cachedAudioClips.Count > 0 && cachedAudioClips.ContainsKey(assetPath))
            {
                callback(cachedAudioClips[assetPath]);
            }
            else
            {
                resourcesLoader.LoadAsset(assetPath, delegate(AudioClip clip)
                {
                    cachedAudioClips.Add(assetPath, clip);
                    callback(clip);
                });
            }
        }

        public void LoadAsset(string assetPath, System.Action<Sprite> callback = null,
            bool fromBundle = false, bool needCache = true)
        {
            if (cachedSprites.Count > 0 && cachedSprites.ContainsKey(assetPath))
            {
                callback(cachedSprites[assetPath]);
            }
            else
            {
                resourcesLoader.LoadAsset(assetPath, delegate(Sprite sprite)
                {
                    cachedSprites.Add(assetPath, sprite);
                    callback(sprite);
                });
            }
        }

        public void LoadAsset(string assetPath, System.Action<Texture> callback = null,
            bool fromBundle = false, bool needCache = true)
        {
            if (cachedTextures.Count > 0 && cachedTextures.ContainsKey(assetPath))
            {
                callback(cachedTextures[assetPath]);
            }
            else
            {
                resourcesLoader.LoadAsset(assetPath, delegate(Texture texture)
                {
                    cachedTextures.Add(assetPath, texture);
                    callback(texture);
                });
            }
        }

        public void LoadAsset(string assetPath, System.Action<Material> callback = null,
            bool fromBundle = false, bool needCache = true)
        {
            if (cachedMaterials.Count > 0 && cachedMaterials.ContainsKey(assetPath))
            {
                callback(cachedMaterials[assetPath]);
            }
            else
            {
                resourcesLoader.LoadAsset(assetPath, delegate(Material material)
                {
                    cachedMaterials.Add(assetPath, material);
                    callback(material);
                });
            }
        }

        public void LoadAssetFromAssetBundle(string assetBundleName, string assetPath,
            System.Action<GameObject> callback = null)
        {
            if (cachedGameObjects.Count > 0 && cachedGameObjects.ContainsKey(assetPath))
            {
                callback(cachedGameObjects[assetPath]);
            }
            else
            {
                // BundleLoader's GameObject overload reads the bundle file synchronously, so this
                // callback and the cache entry both happen before the call returns.
                BundleLoader.Instance.LoadAssetFromAssetBundle(assetBundleName, assetPath, delegate(GameObject go)
                {
                    cachedGameObjects.Add(assetPath, go);
                    callback(go);
                });
            }
        }

        public void LoadAssetFromAssetBundle(string assetBundleName, string assetPath,
            System.Action<VideoClip> callback = null)
        {
            if (cachedVideoClips.Count > 0 && cachedVideoClips.ContainsKey(assetPath))
            {
                callback(cachedVideoClips[assetPath]);
            }
            else
            {
                // The VideoClip overload runs as a coroutine on BundleLoader. This callback and
                // the cache entry therefore come frames later, and until then the path is not in
                // the cache.
                BundleLoader.Instance.LoadAssetFromAssetBundle(assetBundleName, assetPath, delegate(VideoClip clip)
                {
                    cachedVideoClips.Add(assetPath, clip);
                    callback(clip);
                });
            }
        }

        private void OnExitScene(EventParameters param)
        {
        }

        public void UnloadRes()
        {
            // Frees loaded assets that nothing references. Everything held in the dictionaries
            // above still counts as referenced and stays loaded.
            Resources.UnloadUnusedAssets();
        }
    }
}
