// Stand-in for the Unity engine: UnityEngine.EventSystems (UIBehaviour, EventSystem, pointer event data, EventTrigger).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public class UIBehaviour : Behaviour
    {
        /// <summary>True once the component has been destroyed.</summary>
        public bool IsDestroyed()
        {
            return this == null;
        }
    }

    /// <summary>Routes input to the UI. The current one is the first active one found.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current
        {
            get { return FindObjectOfType<EventSystem>(); }
        }
    }

    public class BaseEventData
    {
        // eventSystem may be null (a scene without an EventSystem).
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public enum EventTriggerType
    {
        PointerDown,
        PointerUp
    }

    /// <summary>
    /// Calls the callback of every entry whose eventID matches the pointer event it receives.
    /// </summary>
    public class EventTrigger : Behaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerUp, eventData);
        }

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id && entry.callback != null)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
