/*
 * Singleton module in front of the download progress panel. Each public call first goes through
 * ShowPanel, which starts loading the panel if none is held, and then forwards to the
 * DownloadProgressPanel component on that panel.
 */
using UnityEngine;
using WelteVik.Core.Canvas;
using WelteVik.Core.Const;

namespace WelteVik.UIModule.DownlaodProgress
{
    public class DownloadProgressModule : ModuleSingleton<DownloadProgressModule>
    {
        public DownloadProgressModule()
        {
            InitPanel("Prefabs/UIModule/DownloadProgress/DownloadProgressPanel", PanelLayer.ViewLayer, PanelMode.Normal);
        }

        public override void Init()
        {
        }

        public void ShowProgress(WWW www)
        {
            ShowPanel();
            panel.GetComponent<DownloadProgressPanel>().ShowProgress(www);
        }

        public void UpdateProgress(float fillAmount)
        {
            ShowPanel();
            panel.GetComponent<DownloadProgressPanel>().UpdateProgress(fillAmount);
        }

        public void HideProgress()
        {
            ShowPanel();
            panel.GetComponent<DownloadProgressPanel>().HideProgress();
        }
    }
}
