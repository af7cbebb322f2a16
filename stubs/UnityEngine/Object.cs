// Stand-in for UnityEngine.Object: names, null-after-destroy, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        internal bool m_destroyed;
        string m_name = "";
        int m_id = s_nextId++;

        public string name
        {
            // Reading the name of a destroyed object still returns it here, while Unity throws a
            // MissingReferenceException.
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value ?? ""; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null)
                return IsNull(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- destroy ----
        // at the end of the frame
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                Engine.QueueDestroy(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
                Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target) { Engine.s_dontDestroy.Add(target); }

        // ---- instantiate ----
        public static Object Instantiate(Object original) { return Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        static Object Clone(Object original)
        {
            if (IsNull(original))
                throw new ArgumentException("Instantiate: original is null");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component)
                srcGo = ((Component)original).gameObject;
            if (srcGo == null)
            {
                // plain assets (textures, text, materials...): a copy with the same field values
                Object copy = original.ShallowCopy();
                copy.m_id = s_nextId++;
                copy.m_name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Value is Component && !(kv.Value is Transform))
                {
                    (kv.Key as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                    RemapFields(kv.Value, kv.Key, map);
                    (kv.Value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                }
            root.name = srcGo.name + "(Clone)";
            root.RefreshTree();
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false, false);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.m_localPosition = st.m_localPosition;
            t.m_localRotation = st.m_localRotation;
            t.m_localScale = st.m_localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                nc.name = c.name;
                if (nc is Behaviour)
                    ((Behaviour)nc).m_enabled = ((Behaviour)c).m_enabled;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_parent = t;
                t.m_children.Add(cc.transform);
            }
            return go;
        }

        static readonly HashSet<Type> s_engineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        // Copies the fields of src into dst: UnityEngine.Object references inside the copied tree are
        // remapped to the copies; arrays and lists are copied; delegates and other non-serialized
        // collections keep the fresh instance's values (Unity does not serialize them).
        static void RemapFields(Object dst, Object src, Dictionary<Object, Object> map)
        {
            for (Type type = src.GetType(); type != null && !s_engineTypes.Contains(type); type = type.BaseType)
            {
                // Every instance field is copied, including private ones without SerializeField.
                // Unity's Instantiate carries over only serialized fields and leaves the rest at
                // the new instance's defaults.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    object v = f.GetValue(src);
                    if (v is IDictionary || (v != null && v.GetType().IsGenericType && !(v is IList) && v is IEnumerable))
                        continue;
                    f.SetValue(dst, CopyValue(v, map, 0));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
                return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            if (depth > 7)
                return v;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                if (a.Rank == 1 && !a.GetType().GetElementType().IsPrimitive)
                    for (int i = 0; i < a.Length; i++)
                        a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return a;
            }
            Type t = v.GetType();
            if (v is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                    l.Add(CopyValue(e, map, depth + 1));
                return l;
            }
            if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(t))
            {
                object n = Activator.CreateInstance(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }

    public class TrackedReference
    {
        public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
        public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class UnityException : Exception { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }
    }
}
