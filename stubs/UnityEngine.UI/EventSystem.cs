// Stand-in for Unity's event system (UnityEngine.EventSystems: handler interfaces, event data, EventSystem, UIBehaviour), written for this project from its callers.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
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

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, unlike Unity, whose event data keep it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    /// <summary>
    /// Reads and dispatches no input, unlike Unity's EventSystem; it only tracks which instance is
    /// current.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static List<EventSystem> eventSystems = new List<EventSystem>();
        public int pixelDragThreshold = 10;

        public static EventSystem current
        {
            get { return eventSystems.Count > 0 ? eventSystems[0] : null; }
            set
            {
                eventSystems.Remove(value);
                eventSystems.Insert(0, value);
            }
        }

        protected virtual void OnEnable()
        {
            eventSystems.Add(this);
        }

        protected virtual void OnDisable()
        {
            eventSystems.Remove(this);
        }
    }
}
