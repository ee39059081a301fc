/*
 * Pairs the children of toggleRoot with the children of detailWindowRoot by sibling index, so the
 * n-th toggle controls the n-th window. Awake builds both arrays and subscribes to every toggle.
 * Start shows only the first window. After that, every toggle change hides all windows and
 * re-shows the one for each toggle that is currently on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切换窗口管理器，提供对切换窗口界面的管理器
/// 向上通知，向下传递，内部平级切换
/// 1）提供监听TogglesValueChange
/// 2）提供开关的界面Windows
/// 3）提供界面的关闭与开启
/// </summary>
public class ToggleSwitchPanel : MonoBehaviour
{
    /// <summary>
    /// 单选开关
    /// </summary>
    [SerializeField]
    private Transform toggleRoot;
    /// <summary>
    /// 详细窗口
    /// </summary>
    [SerializeField]
    private Transform detailWindowRoot;

    /// <summary>
    /// a.键值对
    /// </summary>
    private Dictionary<Toggle, GameObject> windowDic;

    /// <summary>
    /// b.数组
    /// </summary>
    private Toggle[] toggles;
    private GameObject[] windows;
    private void Awake()
    {
        // Child order in the hierarchy defines the pairing, so the window root needs at least as
        // many children as there are toggles that can be on.
        toggles = new Toggle[toggleRoot.childCount];
        for (int i = 0; i < toggleRoot.childCount; i++)
        {
            toggles[i] = toggleRoot.GetChild(i).GetComponent<Toggle>();
        }

        windows = new GameObject[detailWindowRoot.childCount];
        for (int i = 0; i < detailWindowRoot.childCount; i++)
        {
            windows[i] = detailWindowRoot.GetChild(i).gameObject;
        }

        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].onValueChanged.AddListener(OnToggleValueChange);
        }
    }

    private void Start()
    {
        HideAll();
        // The first window is shown regardless of which toggle starts on, until the first value
        // change rebuilds the state.
        windows[0].SetActive(true);
    }

    void OnToggleValueChange(bool isOn)
    {
        // The argument is ignored. In a toggle group one click fires this twice (old toggle off,
        // new toggle on), and rebuilding from the current isOn states lets the last call decide
        // what is shown.
        HideAll();
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                windows[i].SetActive(true);
            }
        }
    }

    void HideAll()
    {
        foreach (GameObject window in windows)
        {
            window.SetActive(false);
        }
    }
}
