// Stand-in for UnionAssets' FLE events (the event system of the Android Native and iOS Native
// plug-ins): a script that keeps listeners by event name and calls them when it dispatches that
// event. The listener delegates are in src/UnionAssets/FLE.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
    public class EventDispatcher : MonoBehaviour
    {
        private readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public void addEventListener(string eventName, EventHandlerFunction listener)
        {
            Add(eventName, listener);
        }

        public void addEventListener(string eventName, DataEventHandlerFunction listener)
        {
            Add(eventName, listener);
        }

        public void removeEventListener(string eventName, EventHandlerFunction listener)
        {
            Remove(eventName, listener);
        }

        public void removeEventListener(string eventName, DataEventHandlerFunction listener)
        {
            Remove(eventName, listener);
        }

        /// <summary>Calls the event's listeners, those without arguments and those taking the CEvent.</summary>
        protected void dispatch(string eventName, object data)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(eventName, out list))
                return;
            CEvent e = new CEvent(data);
            // A listener may remove itself or add others while the event goes round.
            foreach (Delegate listener in list.ToArray())
            {
                if (listener is EventHandlerFunction plain)
                    plain();
                else
                    ((DataEventHandlerFunction)listener)(e);
            }
        }

        private void Add(string eventName, Delegate listener)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(eventName, out list))
                listeners[eventName] = list = new List<Delegate>();
            list.Add(listener);
        }

        private void Remove(string eventName, Delegate listener)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(eventName, out list))
                list.Remove(listener);
        }
    }

    /// <summary>An event as its listeners get it: the data it carries.</summary>
    public class CEvent
    {
        internal CEvent(object data)
        {
            this.data = data;
        }

        public object data { get; private set; }
    }
}
