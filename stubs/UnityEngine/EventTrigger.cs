// Stand-in for the Unity engine's EventTrigger: the host presses an on-screen button by calling
// OnPointerDown or OnPointerUp on its EventTrigger. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    /// <summary>
    /// Unity's EventTriggerType has many more values, such as PointerEnter, PointerClick and Drag;
    /// this stub has only these two.
    /// </summary>
    public enum EventTriggerType { PointerDown, PointerUp }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent
        {
            private Action<BaseEventData> listeners;

            public void AddListener(Action<BaseEventData> call) { listeners += call; }
            internal void Invoke(BaseEventData data) { listeners?.Invoke(data); }
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerDown(BaseEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
        public void OnPointerUp(BaseEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }

        private void Run(EventTriggerType type, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
                if (entry.eventID == type) entry.callback.Invoke(eventData);
        }
    }
}
