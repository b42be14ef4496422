/*
 * Estimates a page's depth range in the root's local space. Each child renderer's bounds corners
 * and each RectTransform's position feed their z into a UIZData. The range is then padded by one
 * unit on each side around the root's anchored z.
 */
using UnityEngine;
namespace UGUI
{
    /// <summary>
    /// UGUI辅助方法
    /// </summary>
    public class UIHelper
    {
        /// <summary>
        /// 获取界面纵深
        /// </summary>
        public static UIZData GetUIVolume(RectTransform pageRoot)
        {
            // A missing or destroyed root yields null instead of a volume.
            if (!pageRoot)
            {
                return null;
            }
            UIZData result = new UIZData();
            Renderer[] rs = pageRoot.GetComponentsInChildren<Renderer>();
            if (rs != null && rs.Length > 0)
            {
                for (int i = 0; i < rs.Length; i++)
                {
                    Renderer r = rs[i];
                    // Renderer bounds are world-space boxes, so both corners are taken into the
                    // root's local space before their z is read.
                    result.CompareDepth(pageRoot.InverseTransformPoint(r.bounds.min).z);
                    result.CompareDepth(pageRoot.InverseTransformPoint(r.bounds.max).z);
                }
            }
            RectTransform[] rts = pageRoot.GetComponentsInChildren<RectTransform>();
            if (rts != null && rts.Length > 0)
            {
                for (int i = 0; i < rts.Length; i++)
                {
                    RectTransform rt = rts[i];
                    result.CompareDepth(pageRoot.InverseTransformPoint(rt.position).z);
                }
            }
            // Min shifts down and max up by one around the anchored z. Min -5 and max 3 with
            // anchored z 10 become 4 and 14.
            result.min += pageRoot.anchoredPosition3D.z - 1;
            result.max += pageRoot.anchoredPosition3D.z + 1;
            result.CalZ();
            return result;
        }
    }
}
