/*
 * Shows or hides a loading mask group in answer to show and hide events on the EventBus; the close
 * button hides it too. Handlers are registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Event;

namespace WelteVik.Core.Canvas
{
    public class UICanvasLoadingMask : MonoBehaviour
    {
        [SerializeField]
        private GameObject loadingMaskGroup;

        [SerializeField]
        private Button closeButton;
        
        private void Awake()
        {
            Singleton<EventBus>.Instance.Register(EventID.ShowUICanvasLoadingMask, OnShowMask);
            Singleton<EventBus>.Instance.Register(EventID.HideUICanvasLoadingMask, OnHideMask);

            closeButton.onClick.AddListener(HideMask);
        }

        void Start()
        {
            // Start hides the group, so it begins hidden whatever its state in the scene, even
            // after a show event that arrived before Start.
            HideMask();
        }

        private void OnShowMask(EventParameters param)
        {
            ShowMask();
        }

        private void OnHideMask(EventParameters param)
        {
            HideMask();
        }

        private void ShowMask()
        {
            loadingMaskGroup.SetActive(true);
        }

        private void HideMask()
        {
            loadingMaskGroup.SetActive(false);
        }

        private void OnDestroy()
        {
            Singleton<EventBus>.Instance.UnRegister(EventID.ShowUICanvasLoadingMask, OnShowMask);
            Singleton<EventBus>.Instance.UnRegister(EventID.HideUICanvasLoadingMask, OnHideMask);
        }
    }
}
