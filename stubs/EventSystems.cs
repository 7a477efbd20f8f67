// Stand-in for Unity's UnityEngine.EventSystems: pointer data and the handler interfaces; input arrives by calling a handler directly.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Holds only position and delta, whereas Unity's PointerEventData also carries the button,
    /// press and raycast data.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
