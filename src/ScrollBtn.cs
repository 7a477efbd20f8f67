/*
 * Relays pointer and drag events from this UI element to a ScrollLogic, so the scroll logic can
 * live on another object. Pointer-up is forwarded without its event data.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class ScrollBtn : MonoBehaviour, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler
{
    public ScrollLogic logic;
    public void OnPointerUp(PointerEventData eventData)
    {
        logic.OnPointerUp(null);
    }

    public void OnDrag(PointerEventData eventData)
    {
        logic.DoDrag(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        logic.BeginDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        logic.EndDrag(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        logic.OnPointerDown(eventData);
    }
}
