using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// The UI's scene objects: the 2D page root, which carries the orthographic UI camera (one
    /// screen pixel per unit, looking along +z, its rectangle the screen). Pages are parented under
    /// it in front of the camera.
    /// </summary>
    public class UISystem
    {
        /// <summary>
        /// How far in front of the UI camera the pages sit.
        /// </summary>
        public const float PAGE_PLANE_DISTANCE = 100f;

        private static UICamera sPageRoot;

        /// <summary>
        /// The 2D page root (created on first call) with its UICamera.
        /// </summary>
        public static UICamera Get2DCameraPageRoot()
        {
            if (sPageRoot == null)
            {
                GameObject go = new GameObject("UI2DCameraPageRoot", typeof(RectTransform));
                (go.transform as RectTransform).sizeDelta = new Vector2(Screen.width, Screen.height);
                Camera cam = go.AddComponent<Camera>();
                cam.orthographic = true;
                cam.orthographicSize = Screen.height * 0.5f;
                sPageRoot = go.AddComponent<UICamera>();
            }
            return sPageRoot;
        }
    }
}
