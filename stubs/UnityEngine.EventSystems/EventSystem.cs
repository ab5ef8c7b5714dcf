// Stand-in for Unity: UnityEngine.EventSystems.EventSystem. There is no raycasting here: the host
// (which "taps" UI objects) says which UI object is under the finger through pointerOverObject.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        /// <summary>The scene's event system: the first one registered (in Awake) that is not
        /// destroyed since; null when there is none. Nothing in the game disables one.</summary>
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        /// <summary>Host-only: the UI object under the current touch, or null.</summary>
        public GameObject pointerOverObject;

        /// <summary>True when the host put the pointer over a (not destroyed) UI object.</summary>
        public bool IsPointerOverGameObject()
        {
            return pointerOverObject != null;
        }

        protected override void Awake()
        {
            base.Awake();
            s_Systems.Add(this);
        }
    }
}
