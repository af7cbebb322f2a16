// Stand-in for HOTween (Holoville): To() tweens a Vector3 property of an object (the code's: a transform's position) over a duration, run by one hidden component; IsTweening() tells whether one of an object runs.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween
    {
        private static HOTweenRunner s_runner;

        /// <summary>
        /// A new tween of the same property of the same object replaces the running one.
        /// </summary>
        public static Tweener To(object target, float duration, string propertyName, object endValue)
        {
            Tweener tweener = new Tweener(target, duration, propertyName, endValue);
            if (s_runner == null)
            {
                GameObject go = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<HOTweenRunner>();
            }
            s_runner.tweens.RemoveAll(t => t.Target == target && t.Property == propertyName);
            s_runner.tweens.Add(tweener);
            return tweener;
        }

        /// <summary>
        /// True while a tween of the target runs.
        /// </summary>
        public static bool IsTweening(object target)
        {
            return s_runner != null && s_runner.tweens.Exists(t => t.Target == target);
        }
    }

    public class Tweener
    {
        internal object Target { get; private set; }
        internal string Property { get; private set; }

        private readonly PropertyInfo m_property;
        private readonly Vector3 m_from;
        private readonly Vector3 m_to;
        private readonly float m_duration;
        private float m_elapsed;

        internal Tweener(object target, float duration, string propertyName, object endValue)
        {
            Target = target;
            Property = propertyName;
            m_duration = duration;
            m_to = (Vector3)endValue;
            m_property = target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (m_property != null)
            {
                m_from = (Vector3)m_property.GetValue(target);
            }
        }

        /// <summary>
        /// Advances the tween (ease out quad); false once it is over or its target is gone.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            UnityEngine.Object unityTarget = Target as UnityEngine.Object;
            if (m_property == null || (unityTarget is object && unityTarget == null))
            {
                return false;
            }
            m_elapsed += deltaTime;
            float t = m_duration > 0f ? Mathf.Clamp01(m_elapsed / m_duration) : 1f;
            m_property.SetValue(Target, Vector3.Lerp(m_from, m_to, t * (2f - t)));
            return t < 1f;
        }
    }

    internal class HOTweenRunner : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach (Tweener tweener in tweens.ToArray())
            {
                if (!tweener.Step(Time.deltaTime))
                {
                    tweens.Remove(tweener);
                }
            }
        }
    }
}
