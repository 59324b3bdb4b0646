// Stand-in for Unity's UnityEngine.EventSystems as PanelTip uses it: a blank EventSystem whose raycast
// finds nothing, pointer event data, the click/drag handler interfaces and ExecuteEvents dispatch.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        private static EventSystem currentSystem;

        public static EventSystem current
        {
            get
            {
                if (currentSystem == null)
                {
                    // Unlike Unity, whose current returns null while no EventSystem exists, this
                    // stub builds one on a new GameObject on first use and keeps it.
                    currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return currentSystem;
            }
            internal set { currentSystem = value; }
        }

        /// <summary>Nothing is drawn, so no UI object is ever hit.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public RaycastResult pointerCurrentRaycast { get; set; }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return (handler, data) => handler.OnPointerClick((PointerEventData)data); }
        }

        /// <summary>Calls functor on every component of target implementing T; true if there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            // Unlike Unity, which skips an inactive target and disabled behaviours and logs a
            // handler's exception before going on to the next handler, this stub calls every
            // matching component and lets an exception propagate.
            T[] handlers = target.GetComponents<T>();
            foreach (T h in handlers)
            {
                functor(h, eventData);
            }
            return handlers.Length > 0;
        }
    }
}
