/*
 * Gives the Camera on this GameObject, found on first use and kept.
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// UI相机，挂在渲染界面的Camera上
    /// </summary>
    public class UICamera : MonoBehaviour
    {
        private Camera mCamera;
        public Camera pCamera
        {
            get
            {
                // Unity's null check also holds for a destroyed camera, so it is searched for
                // again.
                if (mCamera == null)
                {
                    mCamera = GetComponent<Camera>();
                }
                return mCamera;
            }
        }
    }
}
