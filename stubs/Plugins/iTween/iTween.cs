// Stand-in for iTween: ValueTo/ScaleTo (and the moves and shakes of iTweenEvent) run as a component over "time" after "delay" and call their callbacks by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutQuad,
        easeInOutQuad
    }

    private enum Kind
    {
        Value,
        Scale,
        Path,
        Shake
    }

    private Hashtable m_args;
    private Kind m_kind;
    private object m_from;
    private object m_to;
    private Vector3[] m_path;
    private Vector3 m_shakeStart;
    /// <summary>
    /// iTween defaults to easeOutExpo and has many more ease types.
    /// </summary>
    private EaseType m_ease = EaseType.easeOutQuad;
    private float m_time = 1f;
    private float m_delay;
    private float m_elapsed;
    private bool m_started;
    private bool m_stopped;

    /// <summary>
    /// Builds the argument table from key/value pairs; keys are case-insensitive ("onStart" is "onstart").
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // An odd final argument is dropped silently; iTween logs an error and returns null for an
        // odd count.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Tweens the number "from" to "to" and sends each value to "onupdate".
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value, args["from"], args["to"], null);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale, target.transform.localScale, args["scale"], null);
    }

    /// <summary>
    /// Moves the object along the points (world space) from where it is now.
    /// </summary>
    internal static iTween MoveAlong(GameObject target, Hashtable args, Vector3[] nodes, float speed)
    {
        Vector3[] path = new Vector3[nodes.Length + 1];
        path[0] = target.transform.position;
        nodes.CopyTo(path, 1);
        if (!args.ContainsKey("time"))
        {
            float length = 0f;
            for (int i = 1; i < path.Length; i++)
            {
                length += Vector3.Distance(path[i - 1], path[i]);
            }
            args["time"] = speed > 0f ? length / speed : 1f;
        }
        return Launch(target, args, Kind.Path, null, null, path);
    }

    /// <summary>
    /// Shakes the position by up to "amount", fading out, and puts it back at the end.
    /// </summary>
    internal static iTween ShakePosition(GameObject target, Hashtable args)
    {
        return Launch(target, args, Kind.Shake, null, args["amount"], null);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Kill();
        }
    }

    private static iTween Launch(GameObject target, Hashtable args, Kind kind, object from, object to, Vector3[] path)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_args = args;
        tween.m_kind = kind;
        tween.m_from = from;
        tween.m_to = to;
        tween.m_path = path;
        if (args.ContainsKey("time"))
        {
            tween.m_time = Convert.ToSingle(args["time"]);
        }
        if (args.ContainsKey("delay"))
        {
            tween.m_delay = Convert.ToSingle(args["delay"]);
        }
        object ease = args["easetype"];
        if (ease is EaseType)
        {
            tween.m_ease = (EaseType)ease;
        }
        else if (ease is string)
        {
            // An unknown name gives linear, not the default, because TryParse writes the enum's
            // zero on failure.
            Enum.TryParse((string)ease, true, out tween.m_ease);
        }
        return tween;
    }

    internal void Kill()
    {
        m_stopped = true;
        Destroy(this);
    }

    void Update()
    {
        if (m_stopped)
        {
            return;
        }
        // The ignoretimescale argument is not read, so scaled time always drives the tween; iTween
        // honours it.
        m_elapsed += Time.deltaTime;
        if (m_elapsed < m_delay)
        {
            return;
        }
        if (!m_started)
        {
            m_started = true;
            m_shakeStart = transform.position;
            Callback("onstart");
            if (m_stopped)
            {
                return;
            }
        }
        float t = m_time > 0f ? Mathf.Clamp01((m_elapsed - m_delay) / m_time) : 1f;
        Apply(t, Ease(m_ease, t));
        if (t >= 1f && !m_stopped)
        {
            m_stopped = true;
            Destroy(this);
            Callback("oncomplete");
        }
    }

    private void Apply(float t, float e)
    {
        switch (m_kind)
        {
            case Kind.Value:
                // The onupdatetarget key is not read, so the value goes to this object; iTween
                // sends it to that target when one is given.
                string method = m_args["onupdate"] as string;
                if (method != null)
                {
                    float value = Mathf.Lerp(Convert.ToSingle(m_from), Convert.ToSingle(m_to), e);
                    SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
                }
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp((Vector3)m_from, (Vector3)m_to, e);
                break;
            case Kind.Path:
                transform.position = PointOnPath(m_path, e);
                break;
            case Kind.Shake:
                Vector3 amount = m_to is Vector3 ? (Vector3)m_to : Vector3.zero;
                float fade = 1f - t;
                transform.position = t >= 1f ? m_shakeStart : m_shakeStart + new Vector3(
                    UnityEngine.Random.Range(-amount.x, amount.x) * fade,
                    UnityEngine.Random.Range(-amount.y, amount.y) * fade,
                    UnityEngine.Random.Range(-amount.z, amount.z) * fade);
                break;
        }
    }

    /// <summary>Sends the method named by "onstart"/"oncomplete" to its "...target" (this object by default).</summary>
    private void Callback(string key)
    {
        string method = m_args[key] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        // The onstartparams and oncompleteparams values are never passed; iTween sends them as the
        // message argument.
        GameObject target = m_args[key + "target"] as GameObject;
        (target != null ? target : gameObject).SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeOutQuad:
                return t * (2f - t);
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default:
                return t;
        }
    }

    /// <summary>
    /// A Catmull-Rom curve through the points, the ends repeated as control points.
    /// </summary>
    private static Vector3 PointOnPath(Vector3[] p, float e)
    {
        int sections = p.Length - 1;
        if (sections < 1)
        {
            return p[0];
        }
        int i = Mathf.Min((int)(e * sections), sections - 1);
        float u = e * sections - i;
        // The end points repeat as control points; iTween instead adds a point beyond each end,
        // mirrored from its neighbour.
        Vector3 a = p[Mathf.Max(i - 1, 0)];
        Vector3 b = p[i];
        Vector3 c = p[i + 1];
        Vector3 d = p[Mathf.Min(i + 2, sections)];
        float u2 = u * u;
        float u3 = u2 * u;
        return a * (0.5f * (-u3 + 2f * u2 - u)) + b * (0.5f * (3f * u3 - 5f * u2 + 2f))
            + c * (0.5f * (-3f * u3 + 4f * u2 + u)) + d * (0.5f * (u3 - u2));
    }
}
