// Stand-in for UnityEngine.GameObject: components, activation, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_template;   // a prefab (from Resources): not in the scene, never gets messages
        Transform m_transform;

        public int layer { get; set; }

        public GameObject(string name) : this(name, false, true) { }
        public GameObject(string name, params Type[] components) : this(name, false, true)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool template, bool refresh)
        {
            this.name = name;
            m_template = template;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!template)
                Engine.s_objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed)
                    return false;
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    GameObject g = t.m_gameObject;
                    if (!g.m_activeSelf || g.m_template)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            m_activeSelf = value;
            RefreshTree();
        }

        // Brings every behaviour of this tree in line with its active/enabled state (Awake, OnEnable, OnDisable).
        internal void RefreshTree()
        {
            if (m_destroyed)
                return;
            foreach (Component c in m_components.ToArray())
                if (c is Behaviour)
                    ((Behaviour)c).Refresh();
            foreach (Transform t in m_transform.m_children.ToArray())
                t.m_gameObject.RefreshTree();
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return m_transform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is Behaviour)
                ((Behaviour)c).Refresh();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed)
                    for (Type t = c.GetType(); t != null; t = t.BaseType)
                        if (t.Name == type || t.FullName == type)
                            return c;
            return null;
        }

        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectChildren(type, includeInactive, list);
            return list.ToArray();
        }

        void CollectChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !m_activeSelf)
                return;
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    list.Add(c);
            foreach (Transform t in m_transform.m_children)
                t.m_gameObject.CollectChildren(type, includeInactive, list);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        /// <summary>
        /// Inactive objects on the way to the root are searched too, unlike Unity, whose
        /// GetComponentInParent without includeInactive finds components only on active
        /// GameObjects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.m_gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        internal static T[] Cast<T>(Component[] src)
        {
            T[] res = new T[src.Length];
            for (int i = 0; i < src.Length; i++)
                res[i] = (T)(object)src[i];
            return res;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = Deliver(methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage: nothing on " + name + " takes " + methodName);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            for (Transform t = m_transform; t != null; t = t.m_parent)
                got |= t.m_gameObject.Deliver(methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage: nothing on " + name + " takes " + methodName);
        }

        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy)
                return false;
            bool got = false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour && !c.m_destroyed)
                    got |= Messages.Send(c, methodName, value);
            return got;
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.m_destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                    continue;
                Transform t = go.m_transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!rooted || t.m_parent == null))
                    return go;
            }
            return null;
        }
    }
}
