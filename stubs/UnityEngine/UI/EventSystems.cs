// A plain stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem (the selection), event data, EventTrigger.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the UI behaviours, with Unity's overridable messages.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    /// <summary>
    /// The scene's event system: `current` makes the "EventSystem" object the scene held on first use.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static EventSystem _current;
        private GameObject _mSelected;

        public static EventSystem current
        {
            get
            {
                if (_current == null) _current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return _current;
            }
        }

        public GameObject currentSelectedGameObject { get { return _mSelected; } }

        public void SetSelectedGameObject(GameObject selected) { _mSelected = selected; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4
    }

    /// <summary>
    /// Runs its entries' callbacks for the pointer events the host sends (HostPointer).
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        // not serialized: a copy made by Instantiate starts with no entries (Unity keeps no runtime listeners either)
        private List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers
        {
            get { return m_Delegates; }
            set { m_Delegates = value; }
        }

        internal void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id) entry.callback?.Invoke(eventData);
            }
        }
    }
}
