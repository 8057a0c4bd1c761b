// Stand-in for Unity's player loop: the host's part of the engine. It wakes objects, runs frames
// (Start before the first Update, coroutines, tweens, destruction at the end of the frame), copies
// prefabs and sends the application messages. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the scene held in roots. Each Frame sets the time, calls Start once and then Update
    /// on running behaviours, resumes coroutines whose wait is over and steps DOTween. It then
    /// destroys what was queued and sends OnApplicationQuit once a quit was asked. Sync, Wake and
    /// Disable keep Awake, OnEnable and OnDisable in step with the active state. Clone and
    /// CopyFields copy a hierarchy, pointing its references into the copy.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool quitRequested;
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>True once Application.Quit has been handled: every behaviour got OnApplicationQuit.</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>Active objects, depth first from the roots.</summary>
        public static IEnumerable<GameObject> Live()
        {
            var stack = new Stack<Transform>(Enumerable.Reverse(roots.ToList()));
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeInHierarchy) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
                if (Running(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (Running(b) && b.started) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && Ready(co)) Step(co);
            coroutines.RemoveAll(co => co.done);
            DG.Tweening.DOTween.Step(deltaTime);
            foreach (Object obj in destroyQueue.ToList()) DestroyNow(obj);
            destroyQueue.Clear();
            Input.EndFrame();
            if (quitRequested && !HasQuit)
            {
                Send("OnApplicationQuit");
                HasQuit = true;
            }
        }

        /// <summary>The application loses (true) or regains (false) focus: OnApplicationPause on every active behaviour.</summary>
        public static void Pause(bool paused) { Send("OnApplicationPause", paused); }

        /// <summary>Empties the scene and the engine's state, so a test starts from nothing.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.Select(t => t.gameObject).Concat(Resources.assets.Values.OfType<GameObject>()).ToList()) Forget(g);
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            quitRequested = false;
            HasQuit = false;
            Time.time = 0;
            Input.BeginFrame();
            Input.EndFrame();
            Resources.assets.Clear();
            DG.Tweening.DOTween.tweens.Clear();
        }

        static void Forget(GameObject g)
        {
            foreach (Transform child in g.transform.children) Forget(child.gameObject);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
        }

        static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }

        static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.awake) Call(b, message, args);
        }

        static bool Running(MonoBehaviour b) { return !b.destroyed && b.enableCalled && b.go.live; }

        /// <summary>Brings the object and its children in line with their active state: Awake and OnEnable, or OnDisable.</summary>
        internal static void Sync(GameObject g)
        {
            if (g.destroyed) return;
            bool active = g.activeInHierarchy;
            if (active != g.live)
            {
                g.live = active;
                foreach (Component c in g.components.ToList())
                {
                    if (g.live != active) break;
                    if (active) Wake(c); else Disable(c);
                }
            }
            foreach (Transform child in g.transform.children.ToList()) Sync(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!c.awake) { c.awake = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.enableCalled && c.go.live && !c.destroyed)
            {
                b.enableCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (c is Behaviour b && b.enableCalled)
            {
                b.enableCalled = false;
                Call(c, "OnDisable");
            }
            // Coroutines also stop here when only the behaviour's enabled flag turns false, unlike
            // Unity, which stops them only when the object is deactivated or the behaviour
            // destroyed.
            if (c is MonoBehaviour m) m.StopAllCoroutines();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyNow(c);
                if (!ReferenceEquals(g.transform.parentField, null)) g.transform.parentField.children.Remove(g.transform);
                else roots.Remove(g.transform);
                g.live = false;
                g.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c.go.live) Disable(c);
                if (c.awake) Call(c, "OnDestroy");
                if (!(c is Transform)) c.go.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Calls a Unity message (Awake, Start, Update ...) where the script declares it, logging what it throws.</summary>
        internal static void Call(Component c, string message, params object[] args)
        {
            string key = c.GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = c.GetType(); method == null && t != typeof(Component); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            co.waitFor = co.routine.Current;
            if (co.waitFor is WaitForSeconds wait) co.until = Time.time + wait.seconds;
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitFor is WaitForSeconds) return Time.time >= co.until;
            if (co.waitFor is WWW www) return www.isDone;
            if (co.waitFor is Coroutine other) return other.done;
            return true;
        }

        internal static Transform Clone(Transform source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.activeSelfField = source.gameObject.activeSelf;
            copy.tag = source.gameObject.tag;
            map[source.gameObject] = copy;
            map[source] = copy.transform;
            foreach (Component c in source.gameObject.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.children)
            {
                Transform t = Clone(child, map);
                t.parentField = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy.transform;
        }

        /// <summary>Copies what the engine would serialize: public and [SerializeField] fields of plain values,
        /// object references (pointing into the copy where they pointed into the original) and lists of them.</summary>
        internal static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    Type ft = f.FieldType;
                    // Only value types, strings, Objects and Lists of these are copied; arrays and
                    // nested [Serializable] class fields keep what the new instance's constructor
                    // set, unlike Unity, which serializes those too.
                    if (Plain(ft))
                        f.SetValue(target, Map(f.GetValue(source), map));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Plain(ft.GetGenericArguments()[0]))
                    {
                        var list = (System.Collections.IList)Activator.CreateInstance(ft);
                        foreach (object item in (System.Collections.IList)f.GetValue(source) ?? new object[0]) list.Add(Map(item, map));
                        f.SetValue(target, list);
                    }
                }
            }
        }

        static bool Plain(Type t) { return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t); }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
        }
    }
}
