using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
    /// <summary>
    /// Receives the event system's pointer and drag events on its GameObject and hands them to the
    /// delegates a page assigns. While the page system blocks input, events are dropped.
    /// </summary>
    public class UIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public UIPointerEventDelegate onPointerClick;
        public UIPointerEventDelegate onPointerDown;
        public UIPointerEventDelegate onPointerUp;
        public UIPointerEventDelegate onDrag;

        #region Handlers
        public void OnPointerClick(PointerEventData eventData)
        {
            Dispatch(onPointerClick, eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Dispatch(onPointerDown, eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Dispatch(onPointerUp, eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Dispatch(onDrag, eventData);
        }
        #endregion

        private void Dispatch(UIPointerEventDelegate handler, PointerEventData eventData)
        {
            if (handler == null || UI.UIPageSystem.instance.pBlockOP.pIsBlocking)
            {
                return;
            }
            handler(eventData, gameObject);
        }
    }
}
