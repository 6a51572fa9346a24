/*
 * Keeps a list of each handler this controller puts on the global bus, so Release can take off
 * exactly those and no others. Subclasses register through AddEventHandler inside
 * RegistEventHandle.
 */
using System;
using System.Collections.Generic;

namespace Core.MVC
{
    /// <summary>
    /// Game logic on the event bus: Init registers the handlers of RegistEventHandle, Release removes them.
    /// </summary>
    public class Controller
    {
        private List<KeyValuePair<Enum, NotifyManager.StandardDelegate>> m_handlers = new List<KeyValuePair<Enum, NotifyManager.StandardDelegate>>();

        public virtual void RegistEventHandle()
        {
        }

        public virtual void Init()
        {
            // Release comes first so that calling Init again does not add a second copy of each
            // handler. A doubled handler would run twice per event.
            Release();
            RegistEventHandle();
        }

        public virtual void Release()
        {
            foreach (KeyValuePair<Enum, NotifyManager.StandardDelegate> handler in m_handlers)
            {
                NotifyManager.RemoveEventHandler(handler.Key, handler.Value);
            }
            m_handlers.Clear();
        }

        protected void AddEventHandler(Enum evt, NotifyManager.StandardDelegate handler)
        {
            NotifyManager.AddEventHandler(evt, handler);
            // Recorded only after registering, so that Release can undo it.
            m_handlers.Add(new KeyValuePair<Enum, NotifyManager.StandardDelegate>(evt, handler));
        }

        protected void RaiseEvent(EventTypes evt, params object[] args)
        {
            NotifyManager.RaiseEvent(evt, args);
        }
    }
}
