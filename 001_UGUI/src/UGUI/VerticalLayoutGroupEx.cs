/*
 * Lays children out in a column: each layout pass goes to the base Ex methods with axis 0 for
 * width or 1 for height, and the vertical flag true.
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// 垂直布局组件，未激活的子物体同样参与布局
    /// </summary>
    [AddComponentMenu("Layout/Vertical Layout GroupEx", 151)]
    public class VerticalLayoutGroupEx : HorizontalOrVerticalLayoutGroupEx
    {
        public override void CalculateLayoutInputHorizontal()
        {
            // The base pass sits only here because Unity's rebuild runs horizontal input first,
            // before the other passes.
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxisEx(0, true);
        }

        public override void CalculateLayoutInputVertical()
        {
            CalcAlongAxisEx(1, true);
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxisEx(0, true);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxisEx(1, true);
        }
    }
}
