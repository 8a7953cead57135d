// Stand-in for the Unity engine (UnityEngine.EventSystems): the pointer handler interfaces,
// event data, UIBehaviour and the EventSystem that keeps the selected object. ExecuteEvents
// lets the host send a pointer click to an object as the engine's input module would.
using System;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerPress { get; set; }
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnRectTransformDimensionsChange() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>The scene's event system; none is built here, so events carry no system.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    /// <summary>Calls its entries' callbacks for the pointer events it receives.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public System.Collections.Generic.List<Entry> triggers = new System.Collections.Generic.List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }

        public void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }

    public static class ExecuteEvents
    {
        /// <summary>Host: a pointer press and release on the object, as a mouse click would send.</summary>
        public static void Click(GameObject target)
        {
            var data = new PointerEventData(EventSystem.current) { pointerPress = target };
            Each<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Each<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Each<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        static void Each<T>(GameObject target, Action<T> call)
        {
            foreach (T h in target.GetComponents<T>())
            {
                if (!(h is Behaviour b) || b.isActiveAndEnabled) call(h);
            }
        }
    }
}
