// Stand-in for Unity: the Animator keeps the parameters set on it. There are no clips; an animation event
// (a method the clip calls on the object) is declared by the host with AddEvent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, List<KeyValuePair<float, string>>> events = new Dictionary<int, List<KeyValuePair<float, string>>>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && (bool)v; }

        public void SetFloat(int id, float value) { parameters[id] = value; }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        public void SetTrigger(int id)
        {
            parameters[id] = true;
            List<KeyValuePair<float, string>> list;
            if (!events.TryGetValue(id, out list)) return;
            foreach (var e in list)
            {
                string method = e.Value;
                Engine.Schedule(Time.time + e.Key, () =>
                {
                    if (!this) return;
                    foreach (var mb in GetComponents<MonoBehaviour>()) Engine.Call(mb, method);
                });
            }
        }

        /// <summary>Host side: after the trigger is set, the clip it starts calls method on the object after delay seconds.</summary>
        public void AddEvent(string trigger, float delay, string method)
        {
            int id = StringToHash(trigger);
            if (!events.ContainsKey(id)) events[id] = new List<KeyValuePair<float, string>>();
            events[id].Add(new KeyValuePair<float, string>(delay, method));
        }
    }
}
