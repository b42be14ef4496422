/*
 * Base for stacking layout groups that, like the grid variant, lays out every RectTransform child
 * regardless of active state unless it opts out with ignoreLayout. CalcAlongAxisEx reads child
 * sizes through LayoutUtilityEx and stores totals with SetLayoutInputForAxis.
 * SetChildrenAlongAxisEx reads those totals back through the GetTotal*Size methods to size and
 * place each child. For a given axis the calc step must run before the set step, and
 * CalculateLayoutInputHorizontal must refresh rectChildren before either. Subclasses pass in the
 * axis and whether they stack vertically.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UGUI
{
    /// <summary>
    /// 垂直或水平布局组件基类
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroupEx : HorizontalOrVerticalLayoutGroup
    {
        /// <summary>
        /// Only refreshes the child list and tracker. No horizontal size input is set here, so
        /// CalcAlongAxisEx must be called for axis 0 as well.
        /// </summary>
        public override void CalculateLayoutInputHorizontal()
        {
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
            // Releases the RectTransform properties driven in the previous pass before
            // SetChildAlongAxis drives them again.
            m_Tracker.Clear();
        }

        protected void CalcAlongAxisEx(int axis, bool isVertical)
        {
            float combinedPadding = (axis == 0 ? padding.horizontal : padding.vertical);
            // True when the axis runs across the stacking direction: axis 0 in a vertical group,
            // or axis 1 in a horizontal one.
            bool alongOtherAxis = (isVertical ^ (axis == 1));
            float totalMin = combinedPadding;
            float totalPreferred = combinedPadding;
            float totalFlexible = 0;

            bool forceExpandWidth = childForceExpandWidth;
            bool forceExpandHeight = childForceExpandHeight;
            int childCount = rectChildren.Count;
            for (int i = 0; i < childCount; i++)
            {
                RectTransform child = rectChildren[i];
                float min = LayoutUtilityEx.GetMinSize(child, axis);
                float preferred = LayoutUtilityEx.GetPreferredSize(child, axis);
                float flexible = LayoutUtilityEx.GetFlexibleSize(child, axis);
                // Force expand raises flexible to at least 1, so the child always takes a share of
                // the extra space.
                if (axis == 0 ? forceExpandWidth : forceExpandHeight)
                    flexible = Mathf.Max(flexible, 1);

                // Across the stack, the totals are the largest single child plus padding. Along
                // it, sizes and spacings add up.
                if (alongOtherAxis)
                {
                    totalMin = Mathf.Max(min + combinedPadding, totalMin);
                    totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
                    totalFlexible = Mathf.Max(flexible, totalFlexible);
                }
                else
                {
                    totalMin += min + spacing;
                    totalPreferred += preferred + spacing;
                    // Increment flexible size with element's flexible size.
                    totalFlexible += flexible;
                }
            }
            // Takes off the spacing added after the last child. Three children of min 50 with
            // spacing 10 give 180, corrected to 170.
            if (!alongOtherAxis && childCount > 0)
            {
                totalMin -= spacing;
                totalPreferred -= spacing;
            }
            // Keeps preferred from falling below min.
            totalPreferred = Mathf.Max(totalMin, totalPreferred);
            SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
        }

        protected void SetChildrenAlongAxisEx(int axis, bool isVertical)
        {
            float size = rectTransform.rect.size[axis];
            bool alongOtherAxis = (isVertical ^ (axis == 1));
            if (alongOtherAxis)
            {
                float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);
                for (int i = 0; i < rectChildren.Count; i++)
                {
                    RectTransform child = rectChildren[i];
                    bool forceExpandWidth = childForceExpandWidth;
                    bool forceExpandHeight = childForceExpandHeight;
                    float min = LayoutUtilityEx.GetMinSize(child, axis);
                    float preferred = LayoutUtilityEx.GetPreferredSize(child, axis);
                    float flexible = LayoutUtilityEx.GetFlexibleSize(child, axis);
                    if (axis == 0 ? forceExpandWidth : forceExpandHeight)
                        flexible = Mathf.Max(flexible, 1);
                    // A flexible child may grow to the full rect size, otherwise it is capped at
                    // preferred. With inner size 200, min 20 and preferred 80, a fixed child gets
                    // 80 and a flexible one 200.
                    flexible = flexible > 0 ? size : preferred;
                    float requiredSpace = Mathf.Clamp(innerSize, min, flexible);
                    // Offset within the padded area follows childAlignment for the space the child
                    // takes.
                    float startOffset = GetStartOffset(axis, requiredSpace);
                    SetChildAlongAxis(child, axis, startOffset, requiredSpace);
                }
            }
            else
            {
                float pos = (axis == 0 ? padding.left : padding.top);
                // With nothing flexible and content smaller than the rect, the start moves by the
                // alignment offset of the content size without padding.
                if (GetTotalFlexibleSize(axis) == 0 && GetTotalPreferredSize(axis) < size)
                {
                    pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));
                }

                float minMaxLerp = 0;
                // Fraction of the way each child goes from min to preferred. With total min 100,
                // preferred 200 and size 150, this is 0.5. The equality check avoids dividing by
                // zero.
                if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
                    minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));

                float extraSpace = 0;
                // Space per flexible unit beyond preferred. With size 300, preferred 200 and total
                // flexible 2, each unit adds 50.
                if (size > GetTotalPreferredSize(axis) && GetTotalFlexibleSize(axis) > 0)
                    extraSpace = (size - GetTotalPreferredSize(axis)) / GetTotalFlexibleSize(axis);

                for (int i = 0; i < rectChildren.Count; i++)
                {
                    RectTransform child = rectChildren[i];
                    bool forceExpandWidth = childForceExpandWidth;
                    bool forceExpandHeight = childForceExpandHeight;
                    float min = LayoutUtilityEx.GetMinSize(child, axis);
                    float preferred = LayoutUtilityEx.GetPreferredSize(child, axis);
                    float flexible = LayoutUtilityEx.GetFlexibleSize(child, axis);

                    if (axis == 0 ? forceExpandWidth : forceExpandHeight)
                        flexible = Mathf.Max(flexible, 1);

                    float childSize = Mathf.Lerp(min, preferred, minMaxLerp);
                    childSize += flexible * extraSpace;

                    SetChildAlongAxis(child, axis, pos, childSize);
                    // Trailing spacing after the last child has no effect, since pos is not read
                    // again.
                    pos += childSize + spacing;
                }
            }
        }
    }
}
