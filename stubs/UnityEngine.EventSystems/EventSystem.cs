// Stand-in for Unity: UnityEngine.EventSystems.EventSystem. There is no raycasting here: the host
// (which "taps" UI objects) says which UI object is under which pointer through pointerOverObject
// and pointerOverId.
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

        /// <summary>Host-only: the UI object under pointer pointerOverId, or null.</summary>
        public GameObject pointerOverObject;

        /// <summary>Host-only: the pointer over pointerOverObject: a touch's fingerId, or -1 for
        /// the mouse.</summary>
        public int pointerOverId = -1;

        /// <summary>True when the host put this pointer (a touch's fingerId, or -1 for the mouse)
        /// over a (not destroyed) UI object.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointerOverObject != null && pointerOverId == pointerId;
        }

        protected override void Awake()
        {
            base.Awake();
            s_Systems.Add(this);
        }
    }
}
