// Stand-in for the engine's player loop.
// Scene loading, lifecycle messages, Invoke, coroutines, 2D triggers and destruction, driven one
// frame at a time by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame;
    }

    public static class Engine
    {
        sealed class Timed
        {
            public float due;
            public int frame;
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public Object victim;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> pending = new List<Behaviour>();
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Timed> timers = new List<Timed>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static bool building;
        static string levelToLoad;

        /// <summary>Builds the objects of the named scene; the host sets it.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Set by Application.Quit; the host ends when it sees it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on with the frame.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Drops every object, timer and service without messages, as the end of the process does.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            Errors.Clear();
            scene.Clear(); behaviours.Clear(); pending.Clear(); colliders.Clear();
            timers.Clear(); doomed.Clear(); coroutines.Clear(); touching.Clear();
            levelToLoad = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Reset();
            QualitySettings.SetQualityLevel(0, true);
            Application.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Stand-ins of outside services clear their own state here.</summary>
        internal static event Action Resetting;

        /// <summary>Stand-ins of outside services hear of the application's pause and resume here.</summary>
        internal static event Action<bool> Pausing;

        /// <summary>Loads a scene at once, as the player does for the first scene.</summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in scene.ToArray())
                if (!go.keep && go.transform.parent == null && !go.destroyed) DestroyNow(go);
            Application.loadedLevelName = name;
            building = true;
            try { SceneBuilder?.Invoke(name); }
            finally { building = false; }
            Behaviour[] woken = pending.ToArray();
            pending.Clear();
            foreach (Behaviour b in woken)
                if (!b.destroyed && !b.gameObject.asset && b.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>Takes a built hierarchy out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static void Prefab(GameObject root)
        {
            root.asset = true;
            scene.Remove(root);
            foreach (Component c in root.components)
            {
                if (c is Behaviour b) behaviours.Remove(b);
                if (c is Collider2D col) colliders.Remove(col);
            }
            foreach (Transform child in root.transform) Prefab(child.gameObject);
        }

        /// <summary>Sends OnApplicationPause to every active script.</summary>
        public static void ApplicationPause(bool paused)
        {
            Pausing?.Invoke(paused);
            foreach (Behaviour b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", paused);
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Only OnTriggerEnter2D is sent in this stub; Unity also sends OnTriggerStay2D while
            // two colliders stay overlapped and OnTriggerExit2D when they part, and scripts here
            // never receive either.
            Triggers();
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            foreach (Timed t in timers.ToArray())
            {
                if (t.due > Time.time || t.frame > Time.frameCount) continue;
                timers.Remove(t);
                if (t.action != null) Guard(t.action);
                else if (t.method == null) DestroyNow(t.victim);
                else if (!t.owner.destroyed) Call(t.owner, t.method);
            }
            Resume(false);
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "OnGUI");
            Resume(true);
            foreach (Object o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                LoadLevel(name);
            }
        }

        internal static void RequestLevel(string name) { levelToLoad = name; }

        internal static IEnumerable<GameObject> Scene() { return scene.ToArray(); }

        internal static void Register(GameObject go) { scene.Add(go); }

        /// <summary>Runs an action on a later frame, after at least delay seconds: a service's answer.</summary>
        internal static void Later(float delay, Action action)
        {
            timers.Add(new Timed { due = Time.time + delay, frame = Time.frameCount + 1, action = action });
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            timers.Add(new Timed { due = Time.time + delay, owner = owner, method = method });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && t.method == method);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            if (delay > 0) timers.Add(new Timed { due = Time.time + delay, victim = obj });
            else doomed.Add(obj);
        }

        /// <summary>A null public array, list or string of a script starts empty, as the serializer leaves it.</summary>
        internal static void SerializerDefaults(Component c)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static void Added(Component c)
        {
            GameObject go = c.gameObject;
            if (go.asset) return;
            if (c is Collider2D col) colliders.Add(col);
            if (!(c is Behaviour b)) return;
            behaviours.Add(b);
            if (building) pending.Add(b);
            else if (go.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.asset || building) return;
            foreach (GameObject g in Tree(go))
            {
                if (g != go && !g.activeSelf) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is Behaviour b) || b.destroyed) continue;
                    if (nowActive) Wake(b);
                    else if (b.awoken && b.enabled) Call(b, "OnDisable");
                }
            }
        }

        static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            for (int i = 0; i < all.Count; i++)
                foreach (Transform child in all[i].transform) all.Add(child.gameObject);
            return all;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component comp)
            {
                Retire(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            if (!(obj is GameObject go))
            {
                obj.destroyed = true;
                return;
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject g in Tree(go))
            {
                foreach (Component c in g.components.ToArray()) Retire(c);
                g.destroyed = true;
                scene.Remove(g);
            }
        }

        static void Retire(Component c)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            if (c is Behaviour gone) behaviours.Remove(gone);
            if (c is Collider2D col) colliders.Remove(col);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a script's method by name, with the value when it takes one.</summary>
        internal static bool Call(Behaviour b, string name, object value = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return false;
            Guard(() =>
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            });
            return true;
        }

        static bool Guard(Action action)
        {
            try { action(); return true; }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Console.Error.WriteLine(e);
                return false;
            }
        }

        internal static bool Send(GameObject go, string name, object value, bool children)
        {
            bool received = false;
            foreach (GameObject g in children ? Tree(go) : new List<GameObject> { go })
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && !b.destroyed) received |= Call(b, name, value);
            return received;
        }

        /// <summary>Sends a message the way a UI button does; false when nothing on the object takes it.</summary>
        public static bool SendMessage(GameObject go, string name, object value) { return Send(go, name, value, false); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // On an inactive object this stub returns null and reports nothing; Unity also returns
            // null but logs an error saying the coroutine couldn't be started.
            if (!owner.gameObject.activeInHierarchy) return null;
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                if (!Guard(() => more = top.MoveNext())) co.stack.Clear();
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Any value that is not an enumerator becomes a wait, so yielding a Coroutine here
                // only pauses until a later frame; Unity instead waits until that coroutine has
                // finished.
                co.wait = top.Current;
                co.frame = Time.frameCount;
                if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            coroutines.Remove(co);
        }

        /// <summary>Resumes the coroutines whose wait is over; endOfFrame picks those waiting for the frame's end.</summary>
        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                bool ready = endOfFrame ? co.wait is WaitForEndOfFrame
                    : !(co.wait is WaitForEndOfFrame) && co.frame < Time.frameCount && (!(co.wait is WaitForSeconds) || Time.time >= co.resumeAt);
                if (ready) Advance(co);
            }
        }

        /// <summary>Sends OnTriggerEnter2D to the scripts of a collider that another enabled collider comes to overlap.</summary>
        static void Triggers()
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            Collider2D[] all = colliders.FindAll(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            foreach (Collider2D a in all)
            {
                Behaviour[] scripts = Array.FindAll(a.gameObject.GetComponents<Behaviour>(), s => Method(s.GetType(), "OnTriggerEnter2D") != null);
                if (scripts.Length == 0) continue;
                foreach (Collider2D b in all)
                {
                    if (b.gameObject == a.gameObject || !Collider2D.Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (Behaviour s in scripts)
                        if (!s.destroyed && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                            Call(s, "OnTriggerEnter2D", b);
                }
            }
            touching = now;
        }

        internal static Object Instantiate(Object original, Vector3? position)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject clone = Copy(source, null, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.eulerAngles = Vector3.zero;
            }
            foreach ((Component from, Component to) in pairs) Added(to);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            Transform t = go.transform, s = source.transform;
            if (parent != null) t.Attach(parent);
            t.localPosition = s.localPosition;
            t.localEulerAngles = s.localEulerAngles;
            t.localScale = s.localScale;
            map[source] = go;
            map[s] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in s) Copy(child.gameObject, t, map, pairs);
            return go;
        }

        /// <summary>
        /// Copies what the engine serializes: every field of an engine or add-on component, the public fields
        /// of a script. References to parts of the copied hierarchy point at the copy's parts.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool native = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (native || f.IsPublic))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
