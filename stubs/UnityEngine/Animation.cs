// Stand-in for Unity's animation types: they record what they are told; no clip plays and no event fires.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default, Once, Loop }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState : TrackedReference
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public int layer { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public void AddMixingTransform(Transform mix) { }
    }

    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();

        public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_states.RemoveAll(s => s.name == newName);
            m_states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip == null ? WrapMode.Default : clip.wrapMode });
        }

        AnimationState Told(string name)
        {
            AnimationState s = this[name];
            if (s != null)
            {
                s.enabled = true;
                s.weight = 1f;
                s.time = 0f;
            }
            return s;
        }

        public bool Play(string animation) { return Told(animation) != null; }
        public AnimationState CrossFadeQueued(string animation) { return Told(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return Told(animation); }
        public void Stop() { foreach (AnimationState s in m_states) s.enabled = false; }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
    }

    [Serializable]
    public class AnimationCurve { }

    public struct AnimatorStateInfo
    {
        internal string m_name;

        public bool IsName(string name) { return m_name != null && (m_name == name || name.EndsWith("." + m_name)); }
        public bool IsTag(string tag) { return false; }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_clip;
        public AnimationClip clip { get { return m_clip; } }
    }

    // Records the state it is told to play (a model's default state is "idle") and its parameters.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        string m_state = "idle";

        public float speed { get; set; } = 1f;

        public void Play(string stateName) { m_state = stateName; }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { m_state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_name = m_state }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[] { new AnimatorClipInfo { m_clip = new AnimationClip { name = m_state } } };
        }
        public bool IsInTransition(int layerIndex) { return false; }

        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public bool GetBool(string name) { bool v; return m_bools.TryGetValue(name, out v) && v; }
    }
}
