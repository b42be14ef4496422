/*
 * Rebuilds the grid's child list from every RectTransform child, whatever its active state,
 * skipping only children whose ILayoutIgnorer reports ignoreLayout. It then derives minimum and
 * preferred width from a column count picked by the constraint mode. Vertical input and child
 * placement are left to the inherited GridLayoutGroup code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// 网格布局组件，区别于原生GridLayoutGroup：未激活的子物体同样参与布局，只忽略设置了ignoreLayout的子物体
    /// </summary>
    [AddComponentMenu("Layout/Grid Layout GroupEx", 155)]
    public class GridLayoutGroupEx : GridLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal()
        {
            // Refilled in child order on each horizontal pass, so later passes in the same layout
            // run see the current hierarchy.
            base.rectChildren.Clear();
            for (int i = 0; i < rectTransform.childCount; ++i)
            {
                RectTransform child = rectTransform.GetChild(i) as RectTransform;
                if (child == null)
                    continue;

                ILayoutIgnorer ignorer = child.GetComponent(typeof(ILayoutIgnorer)) as ILayoutIgnorer;

                if (ignorer == null || !ignorer.ignoreLayout)
                    rectChildren.Add(child);
            }

            m_Tracker.Clear();

            int minColumns = 0;
            int preferredColumns = 0;

            if (m_Constraint == Constraint.FixedColumnCount)
            {
                minColumns = preferredColumns = m_ConstraintCount;
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                // The small epsilon stops exact divisions from rounding up: 9 children in 3 rows
                // gives 2.999, so 3 columns; 10 children gives 3.332, so 4 columns.
                minColumns = preferredColumns = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
            }
            else
            {
                minColumns = 1;
                // Flexible mode: 10 children give sqrt 3.16, so 4 preferred columns, with 1 as the
                // minimum.
                preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count));
            }

            // Width is padding plus n cells and n-1 spacings; 2 columns of 100 with spacing 10 and
            // no padding give 210. Flexible width -1 means none is requested.
            SetLayoutInputForAxis(
                padding.horizontal + (cellSize.x + spacing.x) * minColumns - spacing.x,
                padding.horizontal + (cellSize.x + spacing.x) * preferredColumns - spacing.x,
                -1, 0);
        }
    }
}
