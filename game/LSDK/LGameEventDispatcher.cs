/*
 * Keeps a process-wide registry that calls handlers by the runtime type name of an event. For
 * example, an LItemCountChangeEvent reaches the handlers added under "LItemCountChangeEvent".
 */
using System;
using System.Collections.Generic;

namespace LSDK
{
    /// <summary>
    /// SDK事件分发: handlers by event name (the event class name).
    /// </summary>
    public static class LGameEventDispatcher
    {
        static Dictionary<string, List<Action<object, LGameEvent>>> listeners = new Dictionary<string, List<Action<object, LGameEvent>>>();

        public static void addListener(string eventName, Action<object, LGameEvent> handler)
        {
            List<Action<object, LGameEvent>> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                list = new List<Action<object, LGameEvent>>();
                listeners[eventName] = list;
            }
            // Adding the same handler twice makes it run twice per event.
            list.Add(handler);
        }

        public static void dispatcherEvent(object sender, LGameEvent e)
        {
            List<Action<object, LGameEvent>> list;
            // A null event, or a name nobody listens to, is ignored. Only the exact type name
            // matches, so listeners added under a base class name do not receive subclass events.
            if (e == null || !listeners.TryGetValue(e.GetType().Name, out list))
            {
                return;
            }
            // A copy, so a handler may add listeners.
            foreach (Action<object, LGameEvent> handler in list.ToArray())
            {
                // Handlers run in the order they were added; an exception stops the remaining
                // ones.
                handler(sender, e);
            }
        }
    }
}
