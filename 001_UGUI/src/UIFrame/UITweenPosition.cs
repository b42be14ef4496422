using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// Moves the object's anchoredPosition from from to to.
    /// </summary>
    public class UITweenPosition : UITweenerBase
    {
        public Vector2 from;
        public Vector2 to;

        protected override void OnSample(float factor)
        {
            pRectTransform.anchoredPosition = new Vector2(from.x + (to.x - from.x) * factor, from.y + (to.y - from.y) * factor);
        }
    }
}
