// Stand-in for Unity: UnityEngine.Events (UnityAction, UnityEvent). Only runtime listeners are kept;
// persistent (Inspector) calls do not exist here, a scene builder adds listeners in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>Zero argument delegate used by UnityEvent.</summary>
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>Removes every listener added with AddListener.</summary>
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        // The listeners. Internal so that Button can give an instantiated copy its own list.
        internal List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            m_Calls.Add(call);
        }

        public override void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        /// <summary>Calls the listeners in the order they were added. Listeners added or removed
        /// during the call take effect from the next Invoke (Unity caches the call list).</summary>
        public void Invoke()
        {
            foreach (var call in m_Calls.ToArray())
                call();
        }
    }
}
