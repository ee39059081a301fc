// Stand-in for the Vuforia AR engine and the device camera. There is no camera here: the host reports
// what the camera sees (CameraDevice.See / Lose), the cloud service's answers (CloudRecoBehaviour.Report*)
// and pauses (VuforiaARController.SetPaused). Data sets are read from their XML. Written from the
// scripts' calls; it is not Vuforia's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }

        private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get; internal set; }

        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler) { return handlers.Remove(handler); }

        internal void SetStatus(Status status)
        {
            Status previous = CurrentStatus;
            if (previous == status) return;
            CurrentStatus = status;
            foreach (ITrackableEventHandler handler in handlers.ToList()) handler.OnTrackableStateChanged(previous, status);
        }
    }

    public class ImageTarget
    {
        internal ImageTarget(string name) { Name = name; }

        public string Name { get; }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
        public ImageTarget ImageTarget { get; internal set; }

        internal void SetTarget(string name)
        {
            TrackableName = name;
            ImageTarget = new ImageTarget(name);
        }
    }

    public class TurnOffBehaviour : MonoBehaviour { }

    public static class VuforiaRuntimeUtilities
    {
        public static bool IsVuforiaEnabled() { return true; }
    }

    public static class VuforiaUnity
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public class DataSet
    {
        internal List<string> targetNames = new List<string>();

        /// <summary>Reads the ImageTarget names of a data set XML; false when it is missing or unreadable.</summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            try
            {
                targetNames = XDocument.Load(path).Descendants("ImageTarget").Select(e => (string)e.Attribute("name")).ToList();
                return true;
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }

    public abstract class Tracker
    {
        public bool Start()
        {
            VuforiaARController.Instance.OnStarted();
            return true;
        }
    }

    public class ObjectTracker : Tracker
    {
        public TargetFinder TargetFinder { get; } = new TargetFinder();

        public DataSet CreateDataSet() { return new DataSet(); }

        /// <summary>Creates an object with an ImageTargetBehaviour per target, as for a data set loaded at run time.</summary>
        public bool ActivateDataSet(DataSet dataSet)
        {
            foreach (string name in dataSet.targetNames)
                new GameObject(name).AddComponent<ImageTargetBehaviour>().SetTarget(name);
            return true;
        }
    }

    public class TrackerManager
    {
        private readonly ObjectTracker objectTracker = new ObjectTracker();

        public static TrackerManager Instance { get; } = new TrackerManager();

        public T GetTracker<T>() where T : Tracker { return objectTracker as T; }
    }

    public class TargetFinder
    {
        public enum InitState { INIT_DEFAULT, INIT_RUNNING, INIT_SUCCESS, INIT_ERROR_NO_NETWORK_CONNECTION, INIT_ERROR_SERVICE_NOT_AVAILABLE }

        public enum UpdateState
        {
            UPDATE_NO_MATCH,
            UPDATE_RESULTS_AVAILABLE,
            UPDATE_ERROR_AUTHORIZATION_FAILED,
            UPDATE_ERROR_PROJECT_SUSPENDED,
            UPDATE_ERROR_NO_NETWORK_CONNECTION,
            UPDATE_ERROR_SERVICE_NOT_AVAILABLE,
            UPDATE_ERROR_BAD_FRAME_QUALITY,
            UPDATE_ERROR_REQUEST_TIMEOUT
        }

        public class TargetSearchResult
        {
            public string TargetName;
            public string MetaData;
        }

        private readonly List<ImageTargetBehaviour> tracked = new List<ImageTargetBehaviour>();

        /// <summary>Clones the template for the result; the clone's trackable is named after the result.</summary>
        public ImageTargetBehaviour EnableTracking(TargetSearchResult result, GameObject template)
        {
            ImageTargetBehaviour target = UnityEngine.Object.Instantiate(template).GetComponent<ImageTargetBehaviour>();
            target.SetTarget(result.TargetName);
            tracked.Add(target);
            return target;
        }

        public IEnumerable<ImageTarget> GetImageTargets() { return tracked.Where(t => t != null).Select(t => t.ImageTarget).ToList(); }

        public void ClearTrackables(bool destroyGameObjects)
        {
            if (destroyGameObjects) foreach (ImageTargetBehaviour t in tracked) UnityEngine.Object.Destroy(t.gameObject);
            tracked.Clear();
        }
    }

    public interface ICloudRecoEventHandler
    {
        void OnInitialized();

        void OnInitError(TargetFinder.InitState initError);

        void OnUpdateError(TargetFinder.UpdateState updateError);

        void OnStateChanged(bool scanning);

        void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult);
    }

    /// <summary>Cloud recognition: hands the cloud service's answers to its handlers while it is enabled.</summary>
    public class CloudRecoBehaviour : MonoBehaviour
    {
        private readonly List<ICloudRecoEventHandler> handlers = new List<ICloudRecoEventHandler>();

        public bool CloudRecoEnabled { get; set; } = true;

        public void RegisterEventHandler(ICloudRecoEventHandler handler) { handlers.Add(handler); }

        public void ReportSearchResult(string targetName, string metaData)
        {
            TargetFinder.TargetSearchResult result = new TargetFinder.TargetSearchResult { TargetName = targetName, MetaData = metaData };
            if (CloudRecoEnabled) foreach (ICloudRecoEventHandler h in handlers.ToList()) h.OnNewSearchResult(result);
        }

        public void ReportUpdateError(TargetFinder.UpdateState state)
        {
            if (CloudRecoEnabled) foreach (ICloudRecoEventHandler h in handlers.ToList()) h.OnUpdateError(state);
        }

        public void ReportScanning(bool scanning)
        {
            foreach (ICloudRecoEventHandler h in handlers.ToList()) h.OnStateChanged(scanning);
        }
    }

    public class VuforiaARController
    {
        private readonly List<Action> startedCallbacks = new List<Action>();
        private readonly List<Action<bool>> pauseCallbacks = new List<Action<bool>>();

        public static VuforiaARController Instance { get; } = new VuforiaARController();

        public void RegisterVuforiaStartedCallback(Action callback) { startedCallbacks.Add(callback); }

        public void RegisterOnPauseCallback(Action<bool> callback) { pauseCallbacks.Add(callback); }

        internal void OnStarted() { foreach (Action a in startedCallbacks.ToList()) a(); }

        /// <summary>Host side: the app is paused or resumed.</summary>
        public void SetPaused(bool paused) { foreach (Action<bool> a in pauseCallbacks.ToList()) a(paused); }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public FocusMode CurrentFocusMode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            CurrentFocusMode = mode;
            return true;
        }

        /// <summary>Host side: the camera sees the image target of that name (TRACKED).</summary>
        public bool See(string targetName) { return Report(targetName, TrackableBehaviour.Status.TRACKED); }

        /// <summary>Host side: the camera no longer sees it (NO_POSE).</summary>
        public bool Lose(string targetName) { return Report(targetName, TrackableBehaviour.Status.NO_POSE); }

        private static bool Report(string targetName, TrackableBehaviour.Status status)
        {
            TrackableBehaviour[] targets = UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>().Where(t => t.TrackableName == targetName).ToArray();
            foreach (TrackableBehaviour t in targets) t.SetStatus(status);
            return targets.Length > 0;
        }
    }
}
