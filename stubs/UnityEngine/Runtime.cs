/*
 * Stand-in for the Unity engine's player loop: the scene's objects, the engine messages sent to
 * scripts by reflection, coroutines and level loading. Nothing is drawn or simulated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Scene keeps the root objects and the queues of pending and timed destroys, and DestroyNow
    /// sends OnDisable and OnDestroy to awoken scripts and stops their coroutines before it marks a
    /// tree destroyed. Messages finds engine messages by name through reflection, caches each
    /// lookup per type, and starts a coroutine when a message returns an IEnumerator; Awaken,
    /// ActiveChanged and AwakenTree skip children that are inactive themselves. Coroutines keeps a
    /// stack per coroutine, so a yielded IEnumerator runs nested inside it. Step resumes each
    /// coroutine once its wait is over, at most once per frame, except for WaitForEndOfFrame.
    /// LoadPendingLevel destroys the roots that are not kept on load, fills the new level and sends
    /// OnLevelWasLoaded.
    /// </summary>
    internal static class Scene
    {
        private static readonly List<GameObject> s_roots = new List<GameObject>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> s_timedDestroys = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        internal static string s_pendingLevel;

        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return s_roots.ToList().SelectMany(r => r.SelfAndDescendants(true)).Where(g => !g.m_destroyed);
        }

        internal static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_components.OfType<MonoBehaviour>()).Where(b => !b.m_destroyed).ToList();
        }

        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            IEnumerable<GameObject> candidates = rooted ? s_roots.ToList() : AllObjects();
            foreach (GameObject go in candidates)
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal static Type FindType(string name)
        {
            Type t;
            if (s_types.TryGetValue(name, out t)) return t;
            // Scripts live in the assemblies the program references, loaded or not yet.
            var seen = new HashSet<string>();
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (pending.Count > 0 && t == null)
            {
                Assembly a = pending.Dequeue();
                if (!seen.Add(a.FullName)) continue;
                t = Types(a).FirstOrDefault(x => x.FullName == name || x.Name == name);
                foreach (AssemblyName reference in a.GetReferencedAssemblies())
                    if (!seen.Contains(reference.FullName))
                        try { pending.Enqueue(Assembly.Load(reference)); } catch (System.IO.IOException) { }
            }
            if (t != null) s_types[name] = t;
            return t;
        }

        private static Type[] Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            s_timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal static void FlushTimedDestroys()
        {
            foreach (var due in s_timedDestroys.Where(p => p.Key <= Time.time).ToList())
            {
                s_timedDestroys.Remove(due);
                QueueDestroy(due.Value);
            }
        }

        internal static void FlushDestroys()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object obj = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (GameObject g in go.SelfAndDescendants(true).ToList())
                    foreach (Component c in g.m_components.ToList()) DestroyComponent(c, g.activeInHierarchy);
                foreach (GameObject g in go.SelfAndDescendants(true).ToList()) g.m_destroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                s_roots.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.m_components.Remove(comp);
                return;
            }
            obj.m_destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c.m_destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null && mb.m_awoken)
            {
                if (active && mb.enabled) Messages.Call(mb, "OnDisable");
                Messages.Call(mb, "OnDestroy");
            }
            if (mb != null) Coroutines.StopAll(mb);
            c.m_destroyed = true;
        }

        internal static void LoadPendingLevel()
        {
            string level = s_pendingLevel;
            if (level == null) return;
            s_pendingLevel = null;
            foreach (GameObject root in s_roots.ToList())
                if (!root.m_keepOnLoad) DestroyNow(root);
            Application.SetLoadedLevel(level);
            Host.FillScene(level);
            int index = Application.loadedLevel;
            foreach (MonoBehaviour mb in LiveBehaviours()) Messages.Call(mb, "OnLevelWasLoaded", index);
        }

        internal static void Clear()
        {
            foreach (GameObject root in s_roots.ToList()) DestroyNow(root);
            s_roots.Clear();
            s_destroyQueue.Clear();
            s_timedDestroys.Clear();
            s_pendingLevel = null;
        }
    }

    internal static class Messages
    {
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            s_methods[key] = m;
            return m;
        }

        /// <summary>Calls a message on one script; an exception is logged, as the engine does.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                var routine = result as IEnumerator;
                if (routine != null) Coroutines.Start(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
                if (!mb.m_destroyed) received |= Call(mb, name, arg);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return received;
        }

        internal static void Awaken(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.m_awoken) return;
            mb.m_awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>Sends Awake and OnEnable, or OnDisable, through a tree whose activity changed.</summary>
        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (GameObject g in Reached(go).ToList())
                foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
                {
                    if (active && !mb.m_awoken) Awaken(mb);
                    else if (active && mb.enabled) Call(mb, "OnEnable");
                    else if (!active && mb.m_awoken)
                    {
                        if (mb.enabled) Call(mb, "OnDisable");
                        Coroutines.StopAll(mb);
                    }
                }
        }

        private static IEnumerable<GameObject> Reached(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_children.ToList())
                if (child.gameObject.m_activeSelf)
                    foreach (GameObject g in Reached(child.gameObject)) yield return g;
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.m_awoken) return;
            Call(mb, enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>Awakens every script of a new tree, parents first.</summary>
        internal static void AwakenTree(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (GameObject g in Reached(root).ToList())
                foreach (Component c in g.m_components.ToList()) Awaken(c);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_name;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waitFor;
        internal float m_resumeAt;
        internal int m_lastFrame = -1;
        internal bool m_done;
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { m_owner = owner, m_name = name };
            if (routine == null) { co.m_done = true; return co; }
            co.m_stack.Push(routine);
            s_running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in s_running.Where(c => c.m_owner == (object)owner && c.m_name == name).ToList()) Stop(co);
        }

        internal static void Stop(Coroutine co)
        {
            if (co == null) return;
            co.m_done = true;
            s_running.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_running.Where(c => ReferenceEquals(c.m_owner, owner)).ToList()) Stop(co);
        }

        private static void Advance(Coroutine co)
        {
            co.m_lastFrame = Time.frameCount;
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(co);
                    return;
                }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) Stop(co);
                    continue;
                }
                object yielded = top.Current;
                var nested = yielded as IEnumerator;
                if (nested != null) { co.m_stack.Push(nested); continue; }
                co.m_waitFor = yielded;
                var wait = yielded as WaitForSeconds;
                if (wait != null) co.m_resumeAt = Time.time + wait.m_seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_done || co.m_lastFrame == Time.frameCount && !(endOfFrame && co.m_waitFor is WaitForEndOfFrame)) return false;
            object w = co.m_waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_resumeAt;
            var www = w as WWW;
            if (www != null) return www.isDone;
            var other = w as Coroutine;
            if (other != null) return other.m_done;
            return true;
        }

        internal static void Step(bool endOfFrame)
        {
            foreach (Coroutine co in s_running.ToList())
            {
                if (co.m_owner == null || !co.m_owner.gameObject.activeInHierarchy) { Stop(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        internal static void Clear() { s_running.Clear(); }
    }
}
