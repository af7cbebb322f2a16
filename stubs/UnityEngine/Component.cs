// Stand-in for UnityEngine.Component / Behaviour / MonoBehaviour and the reflection-based messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }

        internal override string GetName() { return m_gameObject == null ? base.GetName() : m_gameObject.name; }
        internal override void SetName(string value)
        {
            if (m_gameObject == null)
                base.SetName(value);
            else
                m_gameObject.name = value;
        }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { m_gameObject.SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, null, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;   // Awake called
        internal bool m_on;       // OnEnable called and not yet OnDisable
        internal bool m_started;  // Start called

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                Refresh();
            }
        }

        // Awake when the object first is active in the scene, then OnEnable/OnDisable on every change.
        internal void Refresh()
        {
            if (m_destroyed || m_gameObject == null)
                return;
            bool live = m_gameObject.activeInHierarchy;
            if (live && !m_awoken)
            {
                m_awoken = true;
                Messages.Call(this, "Awake");
                live = !m_destroyed && m_gameObject.activeInHierarchy;
            }
            bool want = live && m_enabled;
            if (want == m_on)
                return;
            m_on = want;
            if (want)
            {
                Engine.OnEnabled(this);
                Messages.Call(this, "OnEnable");
            }
            else
            {
                Engine.OnDisabled(this);
                Messages.Call(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // ---- invoke ----
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            object r = Messages.Invoke(this, methodName, null);
            IEnumerator e = r as IEnumerator;
            if (e == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started! (" + name + ")");
                return null;
            }
            return Engine.StartCoroutine(this, e);
        }
    }

    // Finds methods by name the way Unity does (any visibility, declared in the class or a base class).
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static readonly HashSet<Type> s_stop = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_cache.TryGetValue(type, out byName))
                s_cache[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] res;
            if (byName.TryGetValue(name, out res))
                return res;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && !s_stop.Contains(t); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        list.Add(m);
            res = list.ToArray();
            byName[name] = res;
            return res;
        }

        public static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

        // Lifecycle call: the parameterless method; an IEnumerator result (e.g. IEnumerator Start) runs as a coroutine.
        public static void Call(object target, string name)
        {
            MethodInfo[] ms = Find(target.GetType(), name);
            foreach (MethodInfo m in ms)
            {
                if (m.GetParameters().Length != 0)
                    continue;
                object r = Run(m, target, null);
                // Any lifecycle method that returns IEnumerator runs as a coroutine here,
                // including Awake or Update, which Unity does not run as coroutines.
                if (r is IEnumerator && target is MonoBehaviour)
                    Engine.StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
                return;
            }
        }

        public static bool Send(object target, string name, object value)
        {
            MethodInfo[] ms = Find(target.GetType(), name);
            if (ms.Length == 0)
                return false;
            Invoke(target, name, value);
            return true;
        }

        // Calls the method with 0 or 1 argument (the one that fits best); returns its result.
        public static object Invoke(object target, string name, object value)
        {
            MethodInfo[] ms = Find(target.GetType(), name);
            MethodInfo best = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    if (value != null || best == null)
                        best = m;
                }
                else if (ps.Length == 0 && (best == null || value == null))
                    best = m;
            }
            if (best == null && ms.Length > 0)
                best = ms[0];
            if (best == null)
                return null;
            ParameterInfo[] bp = best.GetParameters();
            object[] args = bp.Length == 0 ? null : new object[] { value ?? (bp[0].ParameterType.IsValueType ? Activator.CreateInstance(bp[0].ParameterType) : null) };
            if (args != null && args[0] != null && !bp[0].ParameterType.IsInstanceOfType(args[0]))
            {
                try { args[0] = Convert.ChangeType(args[0], bp[0].ParameterType); }
                catch (Exception) { Debug.LogError("message " + name + " to " + target.GetType().Name + ": the argument does not fit"); return null; }
            }
            return Run(best, target, args);
        }

        static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.ReportException(e.InnerException ?? e);
                return null;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal object m_wait;
        internal int m_waitFrame;
        internal float m_waitUntil;

        internal bool Ready()
        {
            if (Time.frameCount < m_waitFrame)
                return false;
            if (m_wait is WaitForSeconds)
                return Time.time >= m_waitUntil;
            if (m_wait is Coroutine)
                return ((Coroutine)m_wait).m_done;
            if (m_wait is WWW)
                return ((WWW)m_wait).isDone;
            if (m_wait is AsyncOperation)
                return ((AsyncOperation)m_wait).isDone;
            return true;
        }

        internal void Step()
        {
            while (!m_done)
            {
                if (m_stack.Count == 0)
                {
                    Finish();
                    return;
                }
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.ReportException(e);
                    Finish();
                    return;
                }
                if (m_done)
                    return;
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(y is Coroutine))
                {
                    m_stack.Push((IEnumerator)y);
                    continue;
                }
                m_wait = y;
                m_waitFrame = Time.frameCount + 1;
                if (y is WaitForSeconds)
                    m_waitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
                if (y is Coroutine || y is WWW || y is AsyncOperation)
                    m_waitFrame = Time.frameCount;
                return;
            }
        }

        internal void Finish()
        {
            if (m_done)
                return;
            m_done = true;
            m_stack.Clear();
            Engine.OnCoroutineDone(this);
        }
    }
}
