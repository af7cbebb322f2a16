// Stand-in for iTween Visual Editor's iTweenEvent: a named tween (a move along a path, or a position shake) whose Values are set in the inspector or in code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTweenEvent : MonoBehaviour, ISerializationCallbackReceiver
{
    public enum TweenType
    {
        MoveTo,
        ShakePosition
    }

    public string tweenName = "";
    public TweenType type = TweenType.MoveTo;

    private Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    private iTween m_tween;

    // The values as the plug-in serializes them, so that a copy (Instantiate) keeps them.
    [SerializeField] private List<string> m_keys = new List<string>();
    [SerializeField] private List<object> m_objects = new List<object>();

    /// <summary>
    /// MoveTo: "path" (an iTweenPath name), "time" or "speed", "easetype", "delay", "oncomplete"/"oncompletetarget".
    /// ShakePosition: "amount" (Vector3), "time", "delay".
    /// </summary>
    public Dictionary<string, object> Values
    {
        get { return m_values; }
    }

    public void OnBeforeSerialize()
    {
        m_keys = new List<string>(m_values.Keys);
        m_objects = new List<object>(m_values.Values);
    }

    public void OnAfterDeserialize()
    {
        for (int i = 0; i < m_keys.Count; i++)
        {
            m_values[m_keys[i]] = m_objects[i];
        }
    }

    public static iTweenEvent GetEvent(GameObject obj, string name)
    {
        foreach (iTweenEvent e in obj.GetComponents<iTweenEvent>())
        {
            if (e.tweenName == name)
            {
                return e;
            }
        }
        throw new ArgumentException("No iTweenEvent named '" + name + "' on " + obj.name);
    }

    public void Play()
    {
        Stop();
        Hashtable args = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, object> pair in m_values)
        {
            args[pair.Key] = pair.Value;
        }
        if (type == TweenType.ShakePosition)
        {
            m_tween = iTween.ShakePosition(gameObject, args);
            return;
        }
        iTweenPath path = iTweenPath.Find(args["path"] as string);
        if (path == null)
        {
            Debug.LogError("iTweenEvent " + tweenName + ": no path " + args["path"]);
            return;
        }
        float speed = args.ContainsKey("speed") ? Convert.ToSingle(args["speed"]) : 0f;
        args.Remove("speed");
        m_tween = iTween.MoveAlong(gameObject, args, path.nodes.ToArray(), speed);
    }

    public void Stop()
    {
        if (m_tween != null)
        {
            m_tween.Kill();
        }
        m_tween = null;
    }
}
