/*
 * Spins the object about its z axis every frame, independent of frame rate.
 */
using UnityEngine;

namespace WelteVik.Utils.UGUI
{
    /// <summary>
    /// 让UGUI Image组件自转
    /// 挂载到需要自转的Image对象上
    /// </summary>
    public class UGUIRotateSelf : MonoBehaviour
    {
        [SerializeField]
        private float rotateSpeed = 1f;

        private void Update()
        {
            // A negative angle turns clockwise on screen. rotateSpeed 1 gives one full turn per
            // second, and 0.5 gives one turn every two seconds.
            transform.Rotate(Vector3.forward * Time.deltaTime * -360 * rotateSpeed);
        }
    }
}
