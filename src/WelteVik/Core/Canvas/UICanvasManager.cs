/*
 * Manages the UI canvas and the panels placed on it. On construction it loads the UICanvas prefab,
 * keeps it across scene loads and finds its four layer transforms and Garbage by name. ShowPanel
 * instantiates a panel asset under a layer. Normal panels are tracked in a list and shown
 * independently. Ordered panels go on a stack where only the top stays visible, and
 * BackToLastPanel returns to the one below. On SceneExit both records are cleared without touching
 * the objects. ThrowOldViewToGarbage moves everything under the layers into Garbage, and
 * ClearGarbage destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using WelteVik.Core.Event;
using WelteVik.Core.Resource;
using UnityEngine;

namespace WelteVik.Core.Canvas
{
    public class UICanvasManager : Singleton<UICanvasManager>, IManager
    {
        /// <summary>
        /// Stays null, with the layer fields unset, until the load callback has run;
        /// CheckCanvasExist only starts a load while it is null.
        /// </summary>
        private GameObject uiCanvas;
        private Transform mainLayer;
        private Transform viewLayer;
        private Transform dialogLayer;
        private Transform tipLayer;
        private Transform garbage;

        /// <summary>
        /// The top entry is the visible ordered panel; entries below it were hidden with
        /// HidePanel(false) when a newer panel was pushed.
        /// </summary>
        private Stack<GameObject> orderedPanelStack;
        private List<GameObject> normalPanels;

        public int OrderedPanelCount { get { return orderedPanelStack.Count; } }

        public UICanvasManager()
        {
            orderedPanelStack = new Stack<GameObject>();
            normalPanels = new List<GameObject>();
            CheckCanvasExist();
            Singleton<EventBus>.Instance.Register(EventID.SceneExit, OnExitScene);
        }

        public void CheckCanvasExist()
        {
            if (uiCanvas == null)
            {
                Singleton<ResourcesManager>.Instance.LoadAsset("Prefabs/UIModule/_Common/UICanvas", (go) =>
                {
                    uiCanvas = GameObject.Instantiate(go);
                    uiCanvas.name = "UICanvas";
                    mainLayer = uiCanvas.transform.Find("MainLayer");
                    viewLayer = uiCanvas.transform.Find("ViewLayer");
                    dialogLayer = uiCanvas.transform.Find("DialogLayer");
                    tipLayer = uiCanvas.transform.Find("TipLayer");
                    garbage = uiCanvas.transform.Find("Garbage");
                    GameObject.DontDestroyOnLoad(uiCanvas);
                }, false, true);
            }
        }

        public void Init()
        {
        }

        /// <summary>
        /// The new instance is returned through panel. A null asset returns with panel unchanged.
        /// An instance without an IPanel is destroyed at once, leaving panel holding a destroyed
        /// object, which Unity compares equal to null.
        /// </summary>
        public void ShowPanel(ref GameObject panel, GameObject panelAsset, PanelLayer layer = PanelLayer.ViewLayer, PanelMode mode = PanelMode.Normal, bool closeAll = false, bool showLoading = false)
        {

            CheckCanvasExist();

            if (panelAsset == null)
            {
                return;
            }

            panel = GameObject.Instantiate(panelAsset);

            if (panel.GetComponent<IPanel>() == null)
            {
                GameObject.DestroyImmediate(panel);
                return;
            }

            switch (layer)
            {
                case PanelLayer.MainLayer:
                    panel.transform.SetParent(mainLayer, false);
                    break;
                case PanelLayer.ViewLayer:
                    panel.transform.SetParent(viewLayer, false);
                    break;
                case PanelLayer.DialogLayer:
                    panel.transform.SetParent(dialogLayer, false);
                    break;
                case PanelLayer.TipLayer:
                    panel.transform.SetParent(tipLayer, false);
                    break;
                default:
                    break;
            }

            // As the last sibling it is drawn above the other panels in its layer.
            panel.transform.SetAsLastSibling();

            // A mode outside Normal and Order leaves the panel instantiated but neither shown nor
            // tracked.
            switch (mode)
            {
                case PanelMode.Normal:
                    ShowNormalPanel(ref panel);
                    break;
                case PanelMode.Order:
                    ShowOrderedPanel(ref panel);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Places an instance without the IPanel check or any tracking, so ClosePanel and
        /// BackToLastPanel never act on it; the scale is reset to one after parenting.
        /// </summary>
        public void AddToCanvas(ref GameObject panel, GameObject panelAsset, PanelLayer layer = PanelLayer.ViewLayer)
        {
            CheckCanvasExist();

            if (panelAsset == null)
            {
                return;
            }

            panel = GameObject.Instantiate(panelAsset);
            panel.SetActive(true);

            switch (layer)
            {
                case PanelLayer.MainLayer:
                    panel.transform.SetParent(mainLayer, false);
                    break;
                case PanelLayer.ViewLayer:
                    panel.transform.SetParent(viewLayer, false);
                    break;
                case PanelLayer.DialogLayer:
                    panel.transform.SetParent(dialogLayer, false);
                    break;
                case PanelLayer.TipLayer:
                    panel.transform.SetParent(tipLayer, false);
                    break;
                default:
                    break;
            }

            panel.SetActive(true);
            panel.transform.localScale = Vector3.one;
            panel.transform.SetAsLastSibling();
        }

        private void ShowNormalPanel(ref GameObject panel)
        {
            panel.GetComponent<IPanel>().ShowPanel();
            if (!normalPanels.Contains(panel)) normalPanels.Add(panel);
        }

        /// <summary>
        /// Example: with stack [A], showing B hides A with HidePanel(false), pushes B and shows it,
        /// leaving a count of two.
        /// </summary>
        private void ShowOrderedPanel(ref GameObject panel)
        {
            if (orderedPanelStack.Count > 0)
            {
                orderedPanelStack.Peek().GetComponent<IPanel>().HidePanel(false);
            }

            if (!orderedPanelStack.Contains(panel)) orderedPanelStack.Push(panel);
            panel.GetComponent<IPanel>().ShowPanel();
        }

        /// <summary>
        /// Only panels in the normal list are hidden and removed; ordered panels and unknown
        /// objects are ignored.
        /// </summary>
        public void ClosePanel(GameObject panel)
        {
            if (panel == null)
            {
                return;
            }

            if (normalPanels.Contains(panel))
            {
                panel.GetComponent<IPanel>().HidePanel(true);
                normalPanels.Remove(panel);
            }
        }

        /// <summary>
        /// Example: with stack [A, B], B is popped and hidden with HidePanel(true), then A is
        /// shown. With a single panel nothing is popped and that panel is shown again; an empty
        /// stack does nothing.
        /// </summary>
        public void BackToLastPanel()
        {
            if (orderedPanelStack.Count > 1)
            {
                GameObject lastPanel = orderedPanelStack.Pop();
                lastPanel.GetComponent<IPanel>().HidePanel(true);
                
            }

            if (orderedPanelStack.Count > 0)
            {
                GameObject panel = orderedPanelStack.Peek();
                panel.GetComponent<IPanel>().ShowPanel();
                
            }
        }

        /// <summary>
        /// Clears the records only; the panel objects are neither hidden nor destroyed here.
        /// </summary>
        private void OnExitScene(EventParameters param)
        {
            orderedPanelStack.Clear();
            normalPanels.Clear();
        }

        /// <summary>
        /// Destroys every panel in both records immediately, without clearing the records.
        /// </summary>
        private void DestroyAllPanels()
        {
            foreach (GameObject panel in normalPanels)
            {
                GameObject.DestroyImmediate(panel);
            }

            foreach (GameObject panel in orderedPanelStack)
            {
                GameObject.DestroyImmediate(panel);
            }
        }

        public void ThrowOldViewToGarbage()
        {
            if (uiCanvas == null) return;
            CollectToGarbage(mainLayer);
            CollectToGarbage(viewLayer);
            CollectToGarbage(dialogLayer);
            CollectToGarbage(tipLayer);
        }

        public void ClearGarbage()
        {
            if (garbage == null) return;
            ClearChild(garbage);
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so childCount stays the same during the
        /// loop and every index still finds a child.
        /// </summary>
        private void ClearChild(Transform trans)
        {
            if (trans.childCount > 0)
            {
                for (int i = 0; i < trans.childCount; i++)
                {
                    if (trans.GetChild(i))
                    {
                        GameObject.Destroy(trans.GetChild(i).gameObject);
                    }
                }
            }
        }

        private void CollectToGarbage(Transform fromTrans)
        {
            // Children are listed first because SetParent removes each one from fromTrans and
            // shifts the rest down. Moving children a, b, c by index would move a, then find c at
            // index 1 and skip b.
            List<Transform> tempList = new List<Transform>();
            if (fromTrans.childCount > 0)
            {
                for (int i = 0; i < fromTrans.childCount; i++)
                {
                    if (fromTrans.GetChild(i))
                    {
                        tempList.Add(fromTrans.GetChild(i));
                    }
                    
                }
            }

            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i])
                {
                    tempList[i].SetParent(garbage);
                    tempList[i].SetAsLastSibling();
                }
            }
        }
    }
}
