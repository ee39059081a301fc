/*
 * Pops plants in one after another. On Awake it records the original local scale of every direct
 * child under the land and tree roots. Each time the object is enabled, it shrinks them all to
 * zero and tweens them back to their recorded scale with staggered delays. Awake runs before the
 * first OnEnable, so the dictionary exists when the animation first plays.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Macao_ArtMap : MonoBehaviour
{
    [SerializeField]
    private Transform[] landRoots;
    [SerializeField]
    private Transform[] treeRoots;

    /// <summary>
    /// Maps each plant transform to its original local scale; it is filled once in Awake and only
    /// read afterwards.
    /// </summary>
    private Dictionary<Transform, Vector3> startScalesDic;

    public Ease ease = Ease.OutBack;

    private void Awake()
    {
        CacheStartScale();
        ResetScale();
    }

    /// <summary>
    /// 从root对象下，获取植物并记录scale
    /// </summary>
    private void CacheStartScale()
    {
        startScalesDic = new Dictionary<Transform, Vector3>();
        //遍历两个根节点
        for (int i = 0; i < landRoots.Length; i++)
        {
            AddChildScaleToScaleDic(landRoots[i]);
        }
        for (int i = 0; i < treeRoots.Length; i++)
        {
            AddChildScaleToScaleDic(treeRoots[i]);
        }
    }

    /// <summary>
    /// 遍历根节点下的几个植物并记录其初始scale值
    /// </summary>
    /// <param name="root"></param>
    private void AddChildScaleToScaleDic(Transform root)
    {
        for (int j = 0; j < root.childCount; j++)
        {
            Transform plant = root.GetChild(j);
            // Dictionary.Add throws if the same child is reached twice, for example when one root
            // is listed twice or appears in both arrays.
            startScalesDic.Add(plant, plant.localScale);
        }
    }

    /// <summary>
    /// 把所有植物scale调整为0
    /// </summary>
    private void ResetScale()
    {
        foreach (var pair in startScalesDic)
        {
            pair.Key.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// 播放缩放动画
    /// </summary>
    private void PlayScaleEffect()
    {
        //分段延时
        float time = 1.0f / startScalesDic.Count;
        // Delays are spread so the last plant starts just under one second after the first. With
        // 10 plants each step is 0.1s, starts run from 0 to 0.9s, and the last plant finishes at
        // 1.1s. With no plants the loop body never runs.
        float delay = 0;

        //设置缓动效果，设置延时
        foreach (var pair in startScalesDic)
        {
            // Tweens are handed their delays in dictionary enumeration order; each lasts 0.2s and
            // uses the ease chosen in the inspector.
            pair.Key.DOScale(pair.Value, 0.2f).SetDelay(delay).SetEase(ease);
            delay += time;
        }
    }

    private void OnEnable()
    {
        // Shrinking first makes the pop-in replay from zero every time the object is re-enabled.
        ResetScale();
        PlayScaleEffect();
    }

}
