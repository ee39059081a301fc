/*
 * At startup it runs the singleton base setup, initializes the loading module, then shows the data
 * set update panel, in that order.
 */
using WelteVik.Core.Const;
using WelteVik.Core.NetworkState;
using WelteVik.Core.PanelAnimation;
using WelteVik.Core.PopupMessage;
using WelteVik.Core.Resource;
using WelteVik.UIModule.DataSetUpdate;
using WelteVik.UIModule.Loading;
using UnityEngine;

public class GameManager : MonoSingleton<GameManager>
{

	// Use this for initialization
	void Awake()
	{
		base.Awake();

		LoadingModule.Instance.Init();

		DataSetUpdateModule.Instance.ShowPanel();
	}


}
