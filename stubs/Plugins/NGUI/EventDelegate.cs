// Stand-in for NGUI: EventDelegate, a callback given as a delegate or as a target and method name
// (the target and method name are what a prefab serializes).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;

    private Callback m_callback;
    private MonoBehaviour m_target;
    private string m_methodName;
    private MethodInfo m_method;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        m_callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_target = target;
        m_methodName = methodName;
    }

    public bool Execute()
    {
        if (m_callback != null)
        {
            m_callback();
            return true;
        }
        if (m_target == null || string.IsNullOrEmpty(m_methodName))
        {
            return false;
        }
        if (m_method == null)
        {
            // The method may be private and declared on a base class, as Unity messages are.
            for (Type type = m_target.GetType(); type != null && m_method == null; type = type.BaseType)
            {
                m_method = type.GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (m_method == null)
            {
                Debug.LogWarning("EventDelegate: no method " + m_methodName + " on " + m_target.GetType().Name);
                return false;
            }
        }
        m_method.Invoke(m_target, null);
        return true;
    }

    /// <summary>Runs every delegate of the list; one-shot ones are removed after they ran.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                // The callback may have changed the list.
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public override bool Equals(object obj)
    {
        EventDelegate other = obj as EventDelegate;
        if (other == null) return false;
        if (m_callback != null || other.m_callback != null)
        {
            return Equals(m_callback, other.m_callback);
        }
        return (object)m_target == (object)other.m_target && m_methodName == other.m_methodName;
    }

    public override int GetHashCode()
    {
        if (m_callback != null) return m_callback.GetHashCode();
        return m_methodName == null ? 0 : m_methodName.GetHashCode();
    }
}
