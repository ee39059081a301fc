/*
 * Drives the AR content for a target from the local data set. A found state hides every child and
 * looks up the target's ARShowInfo in GameDataManager by name. It then either reactivates the
 * cached AR show object for that info's SourceFileName or loads the AR show prefab, instantiates
 * it under this target and caches it. The module's current info is then refreshed, the content
 * shown and ARTargetFound posted. Lost states hide the children and post ARTargetLost. The handler
 * is registered in Start and removed in OnDestroy.
 */
using System.Collections.Generic;
using WelteVik.Core.Resource;
using WelteVik.UIModule.ARShow;
using UnityEngine;
using Vuforia;
using WelteVik.Core.Data;
using WelteVik.Core.Event;

namespace WelteVik.Core.ARRecognize
{
    public class LocalTargetBehaviour : MonoBehaviour, ITrackableEventHandler
    {
        private TrackableBehaviour trackableBehaviour;

        /// <summary>
        /// Keyed by SourceFileName rather than trackable name; for example, a target named A whose
        /// info has SourceFileName S is cached under S.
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
        /// Every status outside DETECTED, TRACKED and EXTENDED_TRACKED leads to OnTrackingLost.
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

            string trackableName = trackableBehaviour.TrackableName;
            ARShowInfo trackableInfo = GameDataManager.Instance.GetARShowInfoByTargetImageName(trackableName);
            // An unknown name returns after HideAll, so nothing is shown and no found event is
            // posted.
            if (trackableInfo == null) return;
            string sceneName = trackableInfo.SourceFileName;
            if (CachedARShowObjects.ContainsKey(sceneName))
            {
                CachedARShowObjects[sceneName].SetActive(true);
                UpdateCurrentARShowInfoAndPlayEffect(CachedARShowObjects[sceneName]);
                Singleton<EventBus>.Instance.Post(EventID.ARTargetFound);
            }
            else
            {
                // Needs an ImageTargetBehaviour on the same GameObject; a second lookup uses its
                // ImageTarget name, and a miss there also returns without showing anything.
                ImageTargetBehaviour targetBehaviour = GetComponent<ImageTargetBehaviour>();
                string targetImageName = targetBehaviour.ImageTarget.Name;
                ARShowInfo info = GameDataManager.Instance.GetARShowInfoByTargetImageName(targetImageName);
                if (info == null) return;
                Singleton<ResourcesManager>.Instance.LoadAsset(ModuleSingleton<ARShowModule>.Instance.ARShowObjectPath, (go) =>
                {
                    GameObject arShow = GameObject.Instantiate(go);
                    // Parented with local values kept, so the content sits relative to the target
                    // and HideAll can reach it.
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
        /// Hides every direct child; cached objects keep their entries and are switched back on at
        /// the next find.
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
