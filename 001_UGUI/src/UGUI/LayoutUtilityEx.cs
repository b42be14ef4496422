/*
 * Reads a RectTransform's min, preferred and flexible size on one axis (0 width, 1 height)
 * straight from its ILayoutElement components. GetComponents also finds components on inactive
 * objects, and only a disabled Behaviour is passed over, so a hidden child still reports its size.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// 布局尺寸工具，区别于原生LayoutUtility：未激活的子物体同样返回其布局尺寸
    /// </summary>
    public class LayoutUtilityEx
    {
        public static float GetMinSize(RectTransform rect, int axis)
        {
            if (axis == 0)
                return GetLayoutProperty(rect, e => e.minWidth);
            return GetLayoutProperty(rect, e => e.minHeight);
        }

        /// <summary>
        /// Never less than the min size.
        /// </summary>
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            // Min and preferred are resolved apart, so they may come from different components;
            // min 80 with preferred 50 gives 80.
            if (axis == 0)
                return Mathf.Max(GetLayoutProperty(rect, e => e.minWidth), GetLayoutProperty(rect, e => e.preferredWidth));
            return Mathf.Max(GetLayoutProperty(rect, e => e.minHeight), GetLayoutProperty(rect, e => e.preferredHeight));
        }

        public static float GetFlexibleSize(RectTransform rect, int axis)
        {
            if (axis == 0)
                return GetLayoutProperty(rect, e => e.flexibleWidth);
            return GetLayoutProperty(rect, e => e.flexibleHeight);
        }

        /// <summary>
        /// The value of the layout elements with the highest layoutPriority (the largest one among
        /// equals). Negative values mean "not set" and are skipped. Disabled elements are skipped, but
        /// elements on inactive objects count.
        /// </summary>
        private static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property)
        {
            if (rect == null)
                return 0;

            float result = 0;
            int maxPriority = int.MinValue;
            Component[] components = rect.GetComponents(typeof(ILayoutElement));
            for (int i = 0; i < components.Length; i++)
            {
                ILayoutElement element = components[i] as ILayoutElement;
                Behaviour behaviour = components[i] as Behaviour;
                if (behaviour != null && !behaviour.enabled)
                    continue;

                int priority = element.layoutPriority;
                // A priority lower than one already taken can never win, so its property is not
                // even read.
                if (priority < maxPriority)
                    continue;

                float value = property(element);
                // A negative value does not raise maxPriority, so a priority-2 element left at -1
                // still lets a priority-1 value count.
                if (value < 0)
                    continue;

                // Example: widths A 100 and B 120 at priority 1 and C 300 at priority 0 give 120
                // in any order, because A resets the result when it lifts the priority and B then
                // beats it as an equal.
                if (priority > maxPriority)
                {
                    result = value;
                    maxPriority = priority;
                }
                else if (value > result)
                {
                    result = value;
                }
            }
            return result;
        }
    }
}
