/*
 * Keeps a static publish/subscribe registry that maps each EventType to one multicast delegate of
 * (sender, EventArgs) handlers. Subscribers are combined into that delegate, and a send invokes it
 * synchronously. All callers share the one dictionary.
 */
using System;
using System.Collections.Generic;
using static UnityEngine.EventSystems.EventTrigger;

namespace QUAVENOR.Framework
{
    public static class EventManager
    {
        private readonly static Dictionary<EventType, Action<object, EventArgs>> events = new();
        public static void AddEvent(EventType eventType, Action<object, EventArgs> callback)
        {
            if (events.ContainsKey(eventType))
            {
                events[eventType] += callback;
            }
            else
            {
                events.Add(eventType, callback);
            }
        }

        public static void RemovetEvent(EventType eventType, Action<object, EventArgs> callback)
        {
            if (events.ContainsKey(eventType))
            {
                // Removing the last handler leaves the key mapped to null rather than deleting it,
                // which is why each SendEvent overload checks the delegate for null. An unknown
                // type is ignored.
                events[eventType] -= callback;
            }
        }

        public static void SendEvent(EventType eventType, object sender, EventArgs e)
        {
            if (events.TryGetValue(eventType, out Action<object, EventArgs> action) && action != null)
            {
                // Handlers run in subscription order, and an exception in one stops the rest and
                // propagates to the sender.
                action(sender, e);
            }
        }

        public static void SendEvent(EventType eventType, EventArgs e)
        {
            if (events.TryGetValue(eventType, out Action<object, EventArgs> action) && action != null)
            {
                action(null, e);
            }
        }

        public static void SendEvent(EventType eventType)
        {
            if (events.TryGetValue(eventType, out Action<object, EventArgs> action) && action != null)
            {
                action(null, null);
            }
        }
    }
}
