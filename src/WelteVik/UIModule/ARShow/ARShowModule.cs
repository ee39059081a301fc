/*
 * Singleton module for the AR show panel. It holds the ARShowInfo of the current target, which
 * ARShowPanel reads when a target is found, and it forwards tip text to the panel once that panel
 * exists.
 */
using UnityEngine;
using WelteVik.Core.Canvas;
using WelteVik.Core.Const;

namespace WelteVik.UIModule.ARShow
{
    public class ARShowModule : ModuleSingleton<ARShowModule>
    {
        private ARShowInfo _arShowInfo;
        private string _arShowObjectPath;

        public ARShowModule() 
        {
            _arShowObjectPath = "Prefabs/UIModule/ARShow/ARShowObject";
            // Placed on MainLayer rather than the default ViewLayer.
            InitPanel("Prefabs/UIModule/ARShow/ARShowPanel", PanelLayer.MainLayer, PanelMode.Normal);
        }

        public ARShowInfo CurrentARShowInfo
        {
            get
            {
                return _arShowInfo;
            }
        }

        public string ARShowObjectPath
        { 
            get
            {
                return _arShowObjectPath;
            }
        }

        public override void Init()
        {
        }

        public void RefreshCurrentARShowInfo(ARShowInfo info)
        {
            _arShowInfo = info;
        }

        public void ShowARShowTip(string tip)
        {
            // Tips sent before the panel is loaded, or after a scene exit has cleared it, are
            // dropped.
            if (panel == null)
            {
                return;
            }
            panel.GetComponent<ARShowPanel>().ShowARShowTip(tip);
        }
    } 
}
