// Stand-in for UnityEngine.EventSystems: the drag handler interfaces and PointerEventData.
// The host or start fills PointerEventData and calls the handlers.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public int pointerId;
        /// <summary>Screen points: now, the move since the last event, and where the press began.</summary>
        public Vector2 position, delta, pressPosition;
    }
}
