/*
 * One static table, shared by every controller, model and caller, maps each event to one multicast
 * delegate. Adding appends, removing takes off one copy, and raising runs the delegate with the
 * argument array.
 */
using System;
using System.Collections.Generic;

namespace Core.MVC
{
    /// <summary>
    /// The global event bus: controllers and listeners register per event, anyone raises.
    /// </summary>
    public static class NotifyManager
    {
        public delegate void StandardDelegate(object[] args);

        private static Dictionary<Enum, StandardDelegate> s_handlers = new Dictionary<Enum, StandardDelegate>();

        public static void AddEventHandler(Enum evt, StandardDelegate handler)
        {
            StandardDelegate old;
            s_handlers.TryGetValue(evt, out old);
            s_handlers[evt] = old + handler;
        }

        public static void RemoveEventHandler(Enum evt, StandardDelegate handler)
        {
            StandardDelegate old;
            if (s_handlers.TryGetValue(evt, out old))
            {
                // Subtraction removes only the last matching copy. If the handler was never added,
                // the entry stays unchanged.
                s_handlers[evt] = old - handler;
            }
        }

        public static void RaiseEvent(Enum evt, params object[] args)
        {
            StandardDelegate handler;
            // An event that nobody registered is ignored.
            if (s_handlers.TryGetValue(evt, out handler) && handler != null)
            {
                handler(args);
            }
        }
    }
}
