// Stand-in for Unity: the player loop. Not part of Unity's API: the host (example/, tests) drives it.
// One Step() is one frame of 1/60 s real time: fixed steps of 0.02 s scaled time (FixedUpdate, 2D physics
// messages, WaitForFixedUpdate), Start, Update, coroutines, timers, end of frame (destroys, UI, scene load).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static int pendingScene = -1;
        static int tick;

        /// <summary>Errors logged by the game (Debug.LogError) and exceptions thrown by its messages.</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static bool Building { get; private set; }
        public static bool HasQuit { get; internal set; }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        internal static int SceneIndex(string name)
        {
            foreach (var s in scenes) if (s.Value.Key == name) return s.Key;
            throw new ArgumentException("Scene '" + name + "' is not in the build");
        }

        internal static string SceneName(int index) { return scenes[index].Key; }

        internal static void RequestLoad(int index)
        {
            if (!scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not in the build");
            pendingScene = index;
        }

        public static void Reset()
        {
            foreach (var go in sceneObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            sceneObjects.Clear();
            components.Clear();
            coroutines.Clear();
            timers.Clear();
            Physics2D.Clear();
            Errors.Clear();
            pendingScene = -1;
            HasQuit = false;
            Building = false;
            Time.Reset();
            Input.Reset();
            SceneManager.active = new Scene();
            PlayerPrefs.Reload();
        }

        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var g in go.AllInHierarchy())
            {
                g.isAsset = true;
                sceneObjects.Remove(g);
                foreach (var c in g.components) components.Remove(c);
            }
            return go;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames && !HasQuit; i++) Step();
        }

        public static void Step()
        {
            if (HasQuit) return;
            Time.BeginFrame();
            Input.BeginFrame();
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixed();
                RunStarts();
                Broadcast("FixedUpdate");
                Physics2D.Simulate();
                Resume(CoroutinePhase.Fixed);
                Time.EndFixed();
            }
            RunStarts();
            Broadcast("Update");
            Resume(CoroutinePhase.Update);
            AudioSource.AdvanceAll(Time.unscaledDeltaTime);
            RunTimers();
            Resume(CoroutinePhase.EndOfFrame);
            UI.Graphic.RebuildDirty();
            if (pendingScene >= 0) LoadNow();
            Input.EndFrame();
        }

        // ---- registry -------------------------------------------------------------------------

        internal static void Register(GameObject go) { sceneObjects.Add(go); }

        internal static void RegisterComponent(Component c)
        {
            GameObject go = c.gameObject;
            if (!go.isAsset) components.Add(c);
            if (!go.isAsset && !Building && go.activeInHierarchy) AwakeComponent(c);
        }

        internal static void OnBecameActive(GameObject go)
        {
            if (go.isAsset || Building) return;
            // In the stub, an object reactivated after its behaviours have awoken gets no
            // OnEnable, because AwakeComponent returns early for awoken behaviours, while Unity
            // calls OnEnable on each enabled behaviour every time its object becomes active.
            foreach (var c in go.components.ToArray()) AwakeComponent(c);
        }

        internal static void OnBecameInactive(GameObject go)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (c.awoken && c.enabled) Call(c, "OnDisable");
                StopAllCoroutines(c);
            }
        }

        internal static void OnEnabledChanged(Behaviour b, bool value)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken) return;
            Call(mb, value ? "OnEnable" : "OnDisable");
        }

        static void AwakeComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        static void AwakePending()
        {
            foreach (var c in components.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) AwakeComponent(c);
        }

        // ---- messages -------------------------------------------------------------------------

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }

        internal static bool HasMethod(MonoBehaviour b, string name, int args) { return FindMethod(b.GetType(), name, args) != null; }

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name, args.Length);
            if (m == null && args.Length > 0) { m = FindMethod(b.GetType(), name, 0); args = new object[0]; }
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, args);
                // In the stub, any message method that returns IEnumerator runs as a coroutine,
                // Awake and Update included, while Unity allows this only for Start and some event
                // messages such as the collision ones.
                if (result is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex)
            {
                LogException(ex.InnerException ?? ex);
            }
        }

        internal static void LogException(Exception ex)
        {
            Errors.Add(ex.GetType().Name + ": " + ex.Message);
            Console.Error.WriteLine(ex);
        }

        static void Broadcast(string message)
        {
            foreach (var c in components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || !mb.isActiveAndEnabled || !mb.awoken) continue;
                if (!HasMethod(mb, message, 0)) continue;
                EnsureStarted(mb);
                if (mb.isActiveAndEnabled) Call(mb, message);
            }
        }

        static void EnsureStarted(MonoBehaviour mb)
        {
            if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) return;
            mb.started = true;
            Call(mb, "Start");
        }

        static void RunStarts()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.started) EnsureStarted(mb);
        }

        /// <summary>Sends a message to every MonoBehaviour on the object, disabled ones included (as physics does).</summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed && mb.awoken) Call(mb, message, arg);
        }

        // ---- destroy and timers -----------------------------------------------------------------

        internal static void Schedule(float when, Action action) { timers.Add(new KeyValuePair<float, Action>(when, action)); }

        internal static void ScheduleDestroy(Object obj, float t) { Schedule(t <= 0 ? float.MinValue : Time.time + t, () => DestroyNow(obj)); }

        static void RunTimers()
        {
            var due = timers.Where(t => t.Key <= Time.time).ToList();
            foreach (var t in due)
            {
                timers.Remove(t);
                try { t.Value(); } catch (Exception ex) { LogException(ex); }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = obj as Component;
                // An asset (a texture) is only marked destroyed.
                if (c == null) { obj.destroyed = true; return; }
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            go.transform.destroyed = true;
            Transform p = go.transform.parent;
            if (p != null) p.children.Remove(go.transform);
            sceneObjects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                StopAllCoroutines(mb);
            }
            if (!(c is Transform)) c.destroyed = true;
            components.Remove(c);
        }

        // ---- scenes -----------------------------------------------------------------------------

        static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (var go in sceneObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            SceneManager.active = new Scene(SceneName(index), index);
            Building = true;
            try { scenes[index].Value(); }
            finally { Building = false; }
            AwakePending();
        }

        // ---- Instantiate ------------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CloneObject(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            foreach (var pair in map.ToArray())
                if (pair.Value is Component c && !(c is Transform)) RegisterComponent(c);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sr)
            {
                var r = (RectTransform)go.transform;
                r.offsetMin = sr.offsetMin;
                r.offsetMax = sr.offsetMax;
            }
            if (!source.activeSelf) go.SetActive(false);
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children) CloneObject(child.gameObject, go.transform, map);
            return go;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsEngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.Name == "awoken" || f.Name == "started") continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
            if (src is Behaviour sb && dst is Behaviour db)
                typeof(Behaviour).GetField("m_Enabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(db, sb.enabled);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object || value is string || value.GetType().IsValueType) return value;
            if (value is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (value is IDictionary dict)
            {
                // The stub copies dictionaries entry by entry, while Unity does not serialize
                // dictionaries, so a Unity clone keeps whatever its field initializers and
                // constructor give.
                var nd = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) nd[e.Key] = CopyValue(e.Value, map);
                return nd;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) nl.Add(CopyValue(item, map));
                return nl;
            }
            return value; // other objects are shared: no component the game instantiates holds one
        }

        // ---- coroutines -------------------------------------------------------------------------

        internal enum CoroutinePhase { Update, Fixed, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            // The stub returns an already finished coroutine for a destroyed or inactive owner and
            // logs nothing, while Unity logs an error when the object is inactive.
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return c;
            }
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) StopCoroutine(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); c.done = true; break; }
                if (c.done) break;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                c.tick = tick;
                c.since = y is WaitForSecondsRealtime ? Time.realtimeSinceStartup : Time.time;
                break;
            }
            if (c.done) coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, CoroutinePhase phase)
        {
            if (c.tick >= tick) return false;
            object y = c.waitFor;
            if (y is WaitForFixedUpdate) return phase == CoroutinePhase.Fixed;
            if (y is WaitForEndOfFrame) return phase == CoroutinePhase.EndOfFrame;
            if (phase != CoroutinePhase.Update) return false;
            if (y is WaitForSeconds ws) return Time.time >= c.since + ws.seconds;
            if (y is WaitForSecondsRealtime wr) return Time.realtimeSinceStartup >= c.since + wr.seconds;
            if (y is Coroutine other) return other.done;
            return true;
        }

        static void Resume(CoroutinePhase phase)
        {
            tick++;
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (Object.IsNull(c.owner) || !c.owner.gameObject.activeInHierarchy) { StopCoroutine(c); continue; }
                if (Ready(c, phase)) Advance(c);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal int tick;
        internal float since;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        static float s_Time, s_FixedTime, s_Unscaled, s_Delta, s_UnscaledDelta;
        static bool s_InFixed;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
        public static float fixedTime { get { return s_FixedTime; } }
        public static float unscaledTime { get { return s_Unscaled; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        /// <summary>
        /// The stub counts real time in 1/60 s frames, not wall-clock time as Unity does, so
        /// realtimeSinceStartup always equals unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_Unscaled; } }

        internal static void Reset()
        {
            s_Time = s_FixedTime = s_Unscaled = s_Delta = s_UnscaledDelta = 0;
            s_InFixed = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame()
        {
            // In the stub every frame lasts exactly 1/60 s, while Unity measures each frame and
            // clamps deltaTime to maximumDeltaTime.
            s_UnscaledDelta = 1f / 60f;
            s_Unscaled += s_UnscaledDelta;
            s_Delta = s_UnscaledDelta * timeScale;
            s_Time += s_Delta;
        }

        internal static void BeginFixed() { s_FixedTime += fixedDeltaTime; s_InFixed = true; }

        internal static void EndFixed() { s_InFixed = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        readonly int m_Index;

        internal Scene(string name, int index) { m_Name = name; m_Index = index; }

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_Name == null ? -1 : m_Index; } }
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// The stub throws ArgumentException for a build index or scene name that is not in the
        /// build, while Unity logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }

        public static void LoadScene(string sceneName) { Engine.RequestLoad(Engine.SceneIndex(sceneName)); }
    }
}
