/*
 * Singleton module that registers the data set update panel's prefab path on the view layer; Init
 * does nothing.
 */
using UnityEngine;
using WelteVik.Core.Canvas;
using WelteVik.Core.Const;

namespace WelteVik.UIModule.DataSetUpdate
{
    public class DataSetUpdateModule : ModuleSingleton<DataSetUpdateModule>
    {
        public DataSetUpdateModule()
        {
            InitPanel("Prefabs/UIModule/DataSetUpdate/DataSetUpdatePanel", PanelLayer.ViewLayer, PanelMode.Normal);
        }

        public override void Init()
        {
        }
    }
}
