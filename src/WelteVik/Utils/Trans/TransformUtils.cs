/*
 * Static helpers that destroy or deactivate all direct children of a transform; each first copies
 * the children into a list and then acts on that snapshot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelteVik.Utils.Trans
{
    /// <summary>
    /// The transform utils.
    /// </summary>
    public class TransformUtils : MonoBehaviour
    {
        public static void ClearChild(Transform root)
        {
            // Destroy takes effect only at the end of the frame, so the destroyed children still
            // count under root for the rest of this frame.
            List<Transform> childList = new List<Transform>();
            for (int i = 0; i < root.childCount; i++)
            {
                childList.Add(root.GetChild(i));
            }
            foreach (Transform trans in childList)
            {
                Destroy(trans.gameObject);
            }
        }

        public static void DeactivateChild(Transform root)
        {
            List<Transform> childList = new List<Transform>();
            for (int i = 0; i < root.childCount; i++)
            {
                childList.Add(root.GetChild(i));
            }
            foreach (Transform trans in childList)
            {
                trans.gameObject.SetActive(false);
            }
        }
    }
}
