using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// UGUI通用工具
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// The first T on the transform itself or on the nearest ancestor that has one, else null.
        /// </summary>
        public static T FindInParents<T>(Transform trans) where T : Component
        {
            Transform t = trans;
            while (t != null)
            {
                T comp = t.GetComponent<T>();
                if (comp != null)
                    return comp;
                t = t.parent;
            }
            return null;
        }
    }
}
