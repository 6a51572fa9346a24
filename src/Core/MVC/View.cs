/*
 * A view binds handlers only to its current model and records each pair, so that switching models,
 * being reclaimed or being destroyed can undo them. Subclasses call BindModel after base.Init has
 * set the model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.MVC
{
    /// <summary>
    /// Scene side of MVC: shows one model and listens to the events it binds on it until it is
    /// reclaimed, re-initialised or destroyed.
    /// </summary>
    public class View : MonoBehaviour
    {
        protected Model _myModel;
        private List<KeyValuePair<Enum, NotifyManager.StandardDelegate>> m_bindings = new List<KeyValuePair<Enum, NotifyManager.StandardDelegate>>();

        public Model MyModel
        {
            get { return _myModel; }
        }

        public virtual void Init(Model model)
        {
            // Unbinds from the previous model before replacing it; otherwise that model would keep
            // calling this view.
            Unbind();
            _myModel = model;
        }

        protected void BindModel(Enum evt, NotifyManager.StandardDelegate handler)
        {
            // Needs Init first: with no model set, this throws a NullReferenceException.
            _myModel.Bind(evt, handler);
            m_bindings.Add(new KeyValuePair<Enum, NotifyManager.StandardDelegate>(evt, handler));
        }

        public virtual void BeReclaimed()
        {
            Unbind();
        }

        protected virtual void OnDestroy()
        {
            Unbind();
        }

        private void Unbind()
        {
            if (_myModel != null)
            {
                foreach (KeyValuePair<Enum, NotifyManager.StandardDelegate> binding in m_bindings)
                {
                    _myModel.Unbind(binding.Key, binding.Value);
                }
            }
            // Cleared even when there is no model, so unbinding more than once does nothing.
            m_bindings.Clear();
        }
    }
}
