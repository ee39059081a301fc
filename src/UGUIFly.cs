/*
 * Static helpers that fly a UI object from a start to an end world position and then destroy it.
 * The path is a Catmull-Rom curve through a sideways-shifted midpoint, taking 0.5s at a resolution
 * of 10. The three variants differ only in the sideways offset and in whether the object also
 * shrinks and fades on the way. Callers hand over ownership, because the object is destroyed in
 * the tween's completion callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UGUI实现飞入购物车效果
/// </summary>
public class UGUIFly : MonoBehaviour
{
    /// <summary>
    /// 给传入的gameObject添加飞行的效果，带回调
    /// </summary>
    /// <param name="goPre">飞行的预设体对象</param>
    /// <param name="startPos">起始位置</param>
    /// <param name="endPos">目标位置</param>
	public static void AddFlyEffects(GameObject goPre, Vector3 startPos, Vector3 endPos)
    {
        //1）计算中间点坐标
        Vector3 middlePos = (startPos + endPos) / 2;

        //2）设置曲线节点坐标
        Vector3[] pathArr = new Vector3[3];
        pathArr[0] = startPos;
        // With integer arguments Random.Range excludes the upper bound, so the bend is -2, -1, 0
        // or 1 unit on x. For example, start (0,0,0) and end (4,2,0) give a control point at y 1
        // with x between 0 and 3; an offset of 0 gives a straight flight.
        pathArr[1] = middlePos + new Vector3(Random.Range(-2, 2), 0, 0);
        pathArr[2] = endPos;

        //3）把购物车PRE设置到起点
        goPre.transform.position = startPos;

        //4）开动画，让其沿着曲线运行
        goPre.transform.DOPath(pathArr, 0.5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            //飞行回调，销毁预设体
            Destroy(goPre);
        }).SetDelay(0);
    }

    /// <summary>
    /// 给传入的gameObject添加飞行的效果，带回调
    /// </summary>
    /// <param name="goPre">飞行的预设体对象</param>
    /// <param name="startPos">起始位置</param>
    /// <param name="endPos">目标位置</param>
    public static void AddFlyDownEffects(GameObject goPre, Vector3 startPos, Vector3 endPos)
    {
        //1）计算中间点坐标
        Vector3 middlePos = (startPos + endPos) / 2;

        //2）设置曲线节点坐标
        Vector3[] pathArr = new Vector3[3];
        pathArr[0] = startPos;
        // A fixed 0.5-unit offset to the right makes every flight bend the same way.
        pathArr[1] = middlePos + new Vector3(0.5f, 0, 0);
        pathArr[2] = endPos;

        //3）把购物车PRE设置到起点
        goPre.transform.position = startPos;

        //4）开动画，让其沿着曲线运行
        goPre.transform.DOPath(pathArr, 0.5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            //飞行回调，销毁预设体
            Destroy(goPre);
        }).SetDelay(0);
    }

    /// <summary>
    /// 给传入的gameObject添加飞行+缩放的效果
    /// </summary>
    /// <param name="goPre">飞行的预设体对象</param>
    /// <param name="startPos">起始位置world</param>
    /// <param name="endPos">目标位置world</param>
    public static void AddFlyDownScaleEffects(GameObject goPre, Vector3 startPos, Vector3 endPos)
    {
        //1）计算中间点坐标
        Vector3 middlePos = (startPos + endPos) / 2;

        //2）设置曲线节点坐标
        Vector3[] pathArr = new Vector3[3];
        pathArr[0] = startPos;
        pathArr[1] = middlePos + new Vector3(0.5f, 0, 0);
        pathArr[2] = endPos;

        //3）把购物车PRE设置到起点
        goPre.transform.position = startPos;

        //4）开动画，让其沿着曲线运行
        goPre.transform.DOScale(0.2f, 0.5f);
        // goPre must carry an Image. It shrinks to uniform scale 0.2 over the same 0.5s as the
        // path, while the alpha fade is set for 0.8s and the object is destroyed when the path
        // ends.
        goPre.GetComponent<Image>().DOFade(0, 0.8f);
        goPre.transform.DOPath(pathArr, 0.5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            //飞行回调，销毁预设体
            Destroy(goPre);
        }).SetDelay(0);
    }
}
