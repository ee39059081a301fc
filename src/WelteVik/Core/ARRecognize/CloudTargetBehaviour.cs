/*
 * Drives the AR content for a target found through cloud recognition. A found state hides every
 * child, then either reactivates the cached AR show object for this trackable name or builds a new
 * one. To build one, it parses CloudRecognizeManager's stored metadata as JSON into an ARShowInfo,
 * loads the AR show prefab, instantiates it under this target and caches it. In both cases the
 * module's current info is refreshed, the content is shown and ARTargetFound is posted. Lost
 * states hide the children and post ARTargetLost. The event handler is registered in Start and
 * removed in OnDestroy.
 */
using System.Collections.Generic;
using LitJson;
using WelteVik.Core.Event;
using WelteVik.Core.Resource;
using WelteVik.UIModule.ARShow;
using UnityEngine;
using Vuforia;
using WelteVik.Core.Data;

namespace WelteVik.Core.ARRecognize
{
    public class CloudTargetBehaviour : MonoBehaviour, ITrackableEventHandler
    {
        private TrackableBehaviour trackableBehaviour;

        /// <summary>
        /// Maps a trackable name to the AR show object instantiated for it; the objects are
        /// children of this transform, so HideAll reaches them.
        /// </summary>
        private Dictionary<string, GameObject> CachedARShowObjects;

        private void Awake()
        {
            CachedARShowObjects = new Dictionary<string, GameObject>();
        }

        private void Start()
        {
            trackableBehaviour = GetComponent<TrackableBehaviour>();
            if (trackableBehaviour)
            {
                trackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        /// <summary>
        /// Any status other than the three found states ends in OnTrackingLost, whatever the
        /// previous status was.
        /// </summary>
        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else if (previousStatus == TrackableBehaviour.Status.TRACKED &&
                     newStatus == TrackableBehaviour.Status.NO_POSE)
            {
                OnTrackingLost();
            }
            else
            {
                OnTrackingLost();
            }
        }

        protected virtual void OnTrackingFound()
        {
            HideAll();

            string sceneName = trackableBehaviour.TrackableName;
            if (CachedARShowObjects.ContainsKey(sceneName))
            {
                CachedARShowObjects[sceneName].SetActive(true);
                UpdateCurrentARShowInfoAndPlayEffect(CachedARShowObjects[sceneName]);
                Singleton<EventBus>.Instance.Post(EventID.ARTargetFound);
            }
            else
            {
                // Holds whatever result CloudRecognizeManager stored last; it must be JSON whose
                // fields map onto ARShowInfo.
                string metaData = CloudRecognizeManager.Instance.TargetMetaData;

                ARShowInfo info = JsonMapper.ToObject<ARShowInfo>(metaData);

                // The cache entry and the found event come only after the prefab has loaded and
                // been set up inside this callback.
                Singleton<ResourcesManager>.Instance.LoadAsset(ModuleSingleton<ARShowModule>.Instance.ARShowObjectPath, (go) =>
                {
                    GameObject arShow = GameObject.Instantiate(go);
                    // Local values are kept, so the content sits relative to the target.
                    arShow.transform.SetParent(transform, false);
                    arShow.GetComponent<ARShowObject>().Init(info);
                    UpdateCurrentARShowInfoAndPlayEffect(arShow);
                    CachedARShowObjects.Add(sceneName, arShow);
                    Singleton<EventBus>.Instance.Post(EventID.ARTargetFound);
                }, false);
            }
        }

        private void UpdateCurrentARShowInfoAndPlayEffect(GameObject arShowObject)
        {
            ARShowObject obj = arShowObject.GetComponent<ARShowObject>();
            ModuleSingleton<ARShowModule>.Instance.RefreshCurrentARShowInfo(obj.CurrentARShowInfo); 
            obj.ShowARContent();
        }

        /// <summary>
        /// Deactivates every direct child; cached objects stay in the dictionary and are
        /// reactivated on the next find.
        /// </summary>
        private void HideAll()
        {
            List<GameObject> children = new List<GameObject>();
            for (int i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < children.Count; i++)
            {
                children[i].SetActive(false);
            }
        }

        protected virtual void OnTrackingLost()
        {
            HideAll();
            Singleton<EventBus>.Instance.Post(EventID.ARTargetLost);
        }

        protected virtual void OnDestroy()
        {
            if (trackableBehaviour)
            {
                trackableBehaviour.UnregisterTrackableEventHandler(this);
            }
        }
    }
}
