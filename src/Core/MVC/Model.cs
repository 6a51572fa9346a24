/*
 * Each model keeps its own event table, separate from NotifyManager's, so a view bound here hears
 * only this model's Refresh calls. Views add and remove their handlers through Bind and Unbind.
 */
using System;
using System.Collections.Generic;

namespace Core.MVC
{
    /// <summary>
    /// Data side of MVC: Refresh reaches the views bound to this model, RaiseEvent the global bus.
    /// </summary>
    public class Model
    {
        private Dictionary<Enum, NotifyManager.StandardDelegate> m_views = new Dictionary<Enum, NotifyManager.StandardDelegate>();

        public void Bind(Enum evt, NotifyManager.StandardDelegate handler)
        {
            NotifyManager.StandardDelegate old;
            m_views.TryGetValue(evt, out old);
            // When the event has no entry yet, old is null, and null + handler is just handler.
            m_views[evt] = old + handler;
        }

        public void Unbind(Enum evt, NotifyManager.StandardDelegate handler)
        {
            NotifyManager.StandardDelegate old;
            if (m_views.TryGetValue(evt, out old))
            {
                m_views[evt] = old - handler;
            }
        }

        protected void Refresh(Enum evt, params object[] args)
        {
            NotifyManager.StandardDelegate handler;
            // Unbinding the last handler leaves the key in place with a null delegate, hence the
            // null check.
            if (m_views.TryGetValue(evt, out handler) && handler != null)
            {
                handler(args);
            }
        }

        protected void RaiseEvent(EventTypes evt, params object[] args)
        {
            NotifyManager.RaiseEvent(evt, args);
        }
    }
}
