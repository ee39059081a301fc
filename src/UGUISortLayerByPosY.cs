/*
 * Reorders this object's children so that higher ones (larger y) become earlier siblings and lower
 * ones become later siblings. UGUI draws later siblings on top, so lower items overlap higher
 * ones. Positions stay unchanged; only the sibling order changes. Start and Update are empty, so
 * sorting happens only when SortLayer is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UGUISortLayerByPositionY
/// 根据View坐标层级调整GameObject
/// 只前后调整，不改UI坐标
/// </summary>
public class UGUISortLayerByPosY : MonoBehaviour
{
    public Transform tempParent;
    void Start()
    {

    }

    void Update()
    {

    }

    public void SortLayer()
    {

        List<Transform> childList = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            childList.Add(transform.GetChild(i));
        }

        for (int j = 0; j < childList.Count; j++)
        {
            // Moving every child out first lets the later SetParent(transform) append them in
            // sorted order. SetParent keeps world positions by default, so nothing moves on
            // screen.
            childList[j].SetParent(tempParent);
        }

        // Bubble sort in descending y, read relative to tempParent at this point; strict less-than
        // keeps children with equal y in their original order. For example, y values 100, -50, 20
        // end as 100, 20, -50, so the -50 child draws last and on top.
        for (int i = 0; i < childList.Count - 1; i++)
        {
            for (int j = 0; j < childList.Count - 1 - i; j++)
            {
                //注意position和localPosition的区别
                if (childList[j].localPosition.y < childList[j + 1].localPosition.y)
                {
                    Transform temp = childList[j];
                    childList[j] = childList[j + 1];
                    childList[j + 1] = temp;
                }
            }
        }

        for (int j = 0; j < childList.Count; j++)
        {
            childList[j].SetParent(transform);
        }

    }
}
