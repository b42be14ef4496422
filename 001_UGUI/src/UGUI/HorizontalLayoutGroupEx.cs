/*
 * Lays children out in a row: each layout pass goes to the base Ex methods with axis 0 for width
 * or 1 for height, and the vertical flag false.
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// 水平布局组件，未激活的子物体同样参与布局
    /// </summary>
    [AddComponentMenu("Layout/Horizontal Layout GroupEx", 150)]
    public class HorizontalLayoutGroupEx : HorizontalOrVerticalLayoutGroupEx
    {
        public override void CalculateLayoutInputHorizontal()
        {
            // The base pass sits only here because Unity's rebuild runs horizontal input first,
            // before the other passes.
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxisEx(0, false);
        }

        public override void CalculateLayoutInputVertical()
        {
            CalcAlongAxisEx(1, false);
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxisEx(0, false);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxisEx(1, false);
        }
    }
}
