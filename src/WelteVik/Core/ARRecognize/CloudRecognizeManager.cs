/*
 * Receives cloud recognition callbacks from the CloudRecoBehaviour on the same GameObject. When a
 * search returns a match, it stores the match's metadata string, pauses cloud recognition and asks
 * the ObjectTracker's finder to track the match using ImageTargetTemplate. Recognition resumes
 * once scanning is reported as stopped. CloudTargetBehaviour later reads the stored metadata
 * through TargetMetaData to build the AR content. Selected update errors are shown to the user as
 * two-second tips.
 */
using LitJson;
using WelteVik.Core.Event;
using WelteVik.Core.PopupMessage;
using WelteVik.Core.Resource;
using WelteVik.UIModule.ARShow;
using UnityEngine;
using Vuforia;

namespace WelteVik.Core.ARRecognize
{
    public class CloudRecognizeManager : MonoSingleton<CloudRecognizeManager>, ICloudRecoEventHandler
    {
        /// <summary>
        /// Template object handed to the finder when a match is tracked; if it is left unassigned,
        /// matches still update the metadata but nothing is tracked.
        /// </summary>
        public ImageTargetBehaviour ImageTargetTemplate;
        private CloudRecoBehaviour cloudRecoBehaviour;

        private bool isScanning;

        private GameObject tempTrackingTarget;

        /// <summary>
        /// Starts empty and is replaced by each new search result.
        /// </summary>
        private string currentTargetMetadata = string.Empty;
        public string TargetMetaData
        {
            get { return currentTargetMetadata; }
        }

        private void Awake()
        {
            base.Awake();

            cloudRecoBehaviour = GetComponent<CloudRecoBehaviour>();

            // The callbacks below only arrive once this registration has run, which needs a
            // CloudRecoBehaviour on the same GameObject.
            if (cloudRecoBehaviour)
            {
                cloudRecoBehaviour.RegisterEventHandler(this);
            }
        }

        public void OnInitError(TargetFinder.InitState initError)
        {
        }

        public void OnInitialized()
        {
        }

        /// <summary>
        /// Scanning and recognition form a cycle: a result turns recognition off, and a later
        /// report that scanning has stopped turns it back on.
        /// </summary>
        public void OnStateChanged(bool scanning)
        {
            isScanning = scanning;
            // clear all known trackables
            if (scanning)
            {
                var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();

                tracker.TargetFinder.ClearTrackables(false);
            }
            // reenable cloud reco
            else
            {
                cloudRecoBehaviour.CloudRecoEnabled = true;
            }
        }

        public void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult)
        {
            // The metadata is stored before tracking starts, so it is already in place when the
            // tracked target's found callback reads it.
            currentTargetMetadata = targetSearchResult.MetaData;

            cloudRecoBehaviour.CloudRecoEnabled = false;

            if (ImageTargetTemplate)
            {
                var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                tracker.TargetFinder.EnableTracking(targetSearchResult, ImageTargetTemplate.gameObject);
            }
        }

        public void OnUpdateError(TargetFinder.UpdateState updateError)
        {
            // Each of the five listed update states shows its own tip in the middle of the screen
            // for two seconds; any other state shows nothing.
            if (updateError == Vuforia.TargetFinder.UpdateState.UPDATE_ERROR_PROJECT_SUSPENDED)
            {
                Singleton<PopupMessageManager>.Instance.ShowTip("已超过服务器识别次数上限", TipPosition.Middle, 2f);
            }
            else if (updateError == Vuforia.TargetFinder.UpdateState.UPDATE_ERROR_NO_NETWORK_CONNECTION)
            {
                Singleton<PopupMessageManager>.Instance.ShowTip("网络连接异常", TipPosition.Middle, 2f);
            }
            else if (updateError == Vuforia.TargetFinder.UpdateState.UPDATE_ERROR_AUTHORIZATION_FAILED)
            {
                Singleton<PopupMessageManager>.Instance.ShowTip("证书授权失败", TipPosition.Middle, 2f);
            }
            else if (updateError == Vuforia.TargetFinder.UpdateState.UPDATE_ERROR_SERVICE_NOT_AVAILABLE)
            {
                Singleton<PopupMessageManager>.Instance.ShowTip("无法与服务器取得连接", TipPosition.Middle, 2f);
            }
            else if (updateError == Vuforia.TargetFinder.UpdateState.UPDATE_ERROR_REQUEST_TIMEOUT)
            {
                Singleton<PopupMessageManager>.Instance.ShowTip("请求超时", TipPosition.Middle, 2f);
            }
        }
    }
}
