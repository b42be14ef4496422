using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
    /// <summary>
    /// Called with the event and the GameObject the listener sits on.
    /// </summary>
    public delegate void UIPointerEventDelegate(PointerEventData eventData, GameObject go);
}
