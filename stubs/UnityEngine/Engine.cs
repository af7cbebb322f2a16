// Stand-in only (no Unity counterpart): the player loop, object registry, coroutines, invokes and
// destroys that the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly HashSet<Object> s_dontDestroy = new HashSet<Object>();
        static readonly List<Behaviour> s_enabled = new List<Behaviour>();
        static readonly List<Behaviour> s_pendingStart = new List<Behaviour>();
        static readonly List<Animator> s_animators = new List<Animator>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Object> s_destroyQueue = new List<Object>();

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
            public bool cancelled;
        }

        /// <summary>True once Application.Quit or Engine.Quit was called; the host then stops.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Exceptions thrown by game code inside engine calls (logged, as Unity does; the first 1000 kept here for tests).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void Init(string dataPath, string persistentDataPath)
        {
            Application.s_dataPath = Path.GetFullPath(dataPath);
            Application.s_persistentDataPath = Path.GetFullPath(persistentDataPath);
            Directory.CreateDirectory(Application.dataPath);
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.streamingAssetsPath);
            PlayerPrefs.s_values = null;
        }

        public static void Frame() { RunFrame(-1f); }

        public static void Frame(float deltaTime) { RunFrame(deltaTime); }

        /// <summary>
        /// No FixedUpdate, OnGUI or physics step runs in this frame, unlike Unity's player loop.
        /// </summary>
        static void RunFrame(float simulated)
        {
            Time.Advance(simulated);
            Input.NextFrame();

            // Start, before the first Update (also for behaviours enabled by another Start)
            while (s_pendingStart.Count > 0)
            {
                Behaviour[] starts = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (Behaviour b in starts)
                    if (b.m_on && !b.m_started && !b.m_destroyed)
                    {
                        b.m_started = true;
                        Messages.Call(b, "Start");
                    }
            }

            foreach (Behaviour b in s_enabled.ToArray())
                if (b.m_on && b.m_started && !b.m_destroyed)
                    Messages.Call(b, "Update");

            RunInvokes();
            RunCoroutines();

            // the animators, after the behaviours' Update as in Unity: their clips' events
            s_animators.RemoveAll(a => !a.m_on || a.m_destroyed);
            foreach (Animator a in s_animators.ToArray())
                if (a.m_on && !a.m_destroyed)
                    a.Tick(Time.deltaTime);

            foreach (Behaviour b in s_enabled.ToArray())
                if (b.m_on && b.m_started && !b.m_destroyed)
                    Messages.Call(b, "LateUpdate");

            RunDestroys();
        }

        public static void Pause(bool paused)
        {
            foreach (GameObject go in s_objects.ToArray())
                go.Deliver("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            if (QuitRequested)
                return;
            QuitRequested = true;
            Debug.Log("Application.Quit");
            // Only OnApplicationQuit is sent and the objects stay alive, while Unity goes on to
            // disable and destroy them as the player shuts down.
            foreach (GameObject go in s_objects.ToArray())
                go.Deliver("OnApplicationQuit", null);
        }

        /// <summary>Called by Reset, for the plug-in stand-ins' own state.</summary>
        public static event Action onReset;

        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.transform.m_parent == null)
                    DestroyNow(go);
            s_objects.Clear();
            s_dontDestroy.Clear();
            s_enabled.Clear();
            s_pendingStart.Clear();
            s_animators.Clear();
            Animator.Forget();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            PlayerPrefs.s_values = null;
            Resources.s_cache.Clear();
            Time.Reset();
            Input.Reset();
            if (onReset != null)
                onReset();
        }

        // ---- input the host sets ----
        /// <summary>The key is down for the next frame, up the frame after.</summary>
        public static void PressKey(KeyCode key) { Input.s_pendingKeys.Add(key); }

        /// <summary>A touch / mouse button 0 press at the screen position for the next frame, released the frame after.</summary>
        public static void Tap(Vector2 screenPosition) { Input.s_pendingTaps.Add(screenPosition); }

        // ---- behaviours ----
        internal static void OnEnabled(Behaviour b)
        {
            if (b is Animator && !s_animators.Contains((Animator)b))
                s_animators.Add((Animator)b);
            if (!(b is MonoBehaviour))
                return;
            s_enabled.Add(b);
            if (!b.m_started)
                s_pendingStart.Add(b);
        }

        internal static void OnDisabled(Behaviour b)
        {
            s_enabled.Remove(b);
            if (!b.m_gameObject.activeInHierarchy)
                StopCoroutines(b as MonoBehaviour);
        }

        internal static void ReportException(Exception e)
        {
            if (Exceptions.Count < 1000)
                Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_invokes)
                if (e.owner == owner && e.method == method)
                    e.cancelled = true;
            s_invokes.RemoveAll(e => e.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_invokes)
                if (!e.cancelled && e.owner == owner && e.method == method)
                    return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.cancelled || Time.time < e.time)
                    continue;
                if (e.owner == null)
                {
                    e.cancelled = true;
                    continue;
                }
                if (e.repeat > 0f)
                    e.time += e.repeat;
                else
                    e.cancelled = true;
                if (!Messages.Has(e.owner, e.method))
                {
                    Debug.LogError("Invoke: no method " + e.owner.GetType().Name + "." + e.method);
                    e.cancelled = true;
                    continue;
                }
                Messages.Call(e.owner, e.method);
            }
            s_invokes.RemoveAll(e => e.cancelled);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_owner = owner };
            if (routine == null)
            {
                c.m_done = true;
                return c;
            }
            if (owner.m_destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on inactive object " + owner.name + ": not started");
                c.m_done = true;
                return c;
            }
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (ReferenceEquals(owner, null))
                return;
            foreach (Coroutine c in s_coroutines.ToArray())
                if (ReferenceEquals(c.m_owner, owner) && !c.m_done)
                    c.Finish();
        }

        internal static void OnCoroutineDone(Coroutine done)
        {
            s_coroutines.Remove(done);
            // a coroutine waiting for this one resumes at once, as in Unity
            foreach (Coroutine c in s_coroutines.ToArray())
                if (!c.m_done && ReferenceEquals(c.m_wait, done) && Alive(c) && Time.frameCount >= c.m_waitFrame)
                    c.Step();
        }

        static bool Alive(Coroutine c) { return !c.m_owner.m_destroyed && c.m_owner.gameObject.activeInHierarchy; }

        static void RunCoroutines()
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done)
                    continue;
                if (!Alive(c))
                {
                    c.Finish();
                    continue;
                }
                if (c.Ready())
                    c.Step();
            }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj) { s_destroyQueue.Add(obj); }

        static void RunDestroys()
        {
            Object[] due = s_destroyQueue.ToArray();
            s_destroyQueue.Clear();
            foreach (Object obj in due)
                DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_components.ToArray())
                        Disable(c);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_components.ToArray())
                        if (c is Behaviour && ((Behaviour)c).m_awoken && !c.m_destroyed)
                            Messages.Call(c, "OnDestroy");
                Transform t = go.transform;
                if (t.m_parent != null)
                    t.m_parent.m_children.Remove(t);
                t.m_parent = null;
                foreach (GameObject g in tree)
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components)
                        Gone(c);
                    s_objects.Remove(g);
                    s_dontDestroy.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroy: a Transform goes only with its GameObject");
                    return;
                }
                Disable(comp);
                if (comp is Behaviour && ((Behaviour)comp).m_awoken && !comp.m_destroyed)
                    Messages.Call(comp, "OnDestroy");
                if (comp.m_gameObject != null)
                    comp.m_gameObject.m_components.Remove(comp);
                Gone(comp);
                return;
            }
            // Any other object, a ScriptableObject included, is only marked destroyed here and
            // gets no OnDestroy, which Unity does send to a ScriptableObject.
            obj.m_destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.m_children.ToArray())
                Collect(c.gameObject, list);
        }

        static void Disable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !b.m_on || b.m_destroyed)
                return;
            b.m_on = false;
            s_enabled.Remove(b);
            Messages.Call(b, "OnDisable");
        }

        static void Gone(Component c)
        {
            c.m_destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            s_enabled.Remove(mb);
            foreach (Coroutine co in s_coroutines.ToArray())
                if (ReferenceEquals(co.m_owner, mb))
                    co.Finish();
            foreach (InvokeEntry e in s_invokes)
                if (ReferenceEquals(e.owner, mb))
                    e.cancelled = true;
        }
    }
}
