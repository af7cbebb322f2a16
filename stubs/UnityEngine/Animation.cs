// Stand-in for Unity's animation types: Animation records what it is told; Animator plays placeholder clips.
using System;
using System.Collections.Generic;
using System.Globalization;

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
        /// <summary>
        /// Does nothing here, while Unity limits the state to that transform and its children.
        /// </summary>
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

        /// <summary>
        /// Unlike Unity's Play, which by default stops the other states in the same layer, this
        /// leaves those states enabled.
        /// </summary>
        public bool Play(string animation) { return Told(animation) != null; }
        public AnimationState CrossFadeQueued(string animation) { return Told(animation); }
        /// <summary>
        /// Here the named state restarts at once, and fadeLength and queue are ignored, while Unity
        /// queues a copy of the state that fades in after the others end.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return Told(animation); }
        /// <summary>
        /// Here Stop only disables the states, while Unity's Stop also rewinds them to their start.
        /// </summary>
        public void Stop() { foreach (AnimationState s in m_states) s.enabled = false; }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
    }

    [Serializable]
    public class AnimationCurve { }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        internal string m_tag;

        public bool IsName(string name) { return m_name != null && (m_name == name || name.EndsWith("." + m_name)); }
        public bool IsTag(string tag) { return !string.IsNullOrEmpty(m_tag) && m_tag == tag; }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_clip;
        public AnimationClip clip { get { return m_clip; } }
    }

    // Plays placeholder clips: each state the code asks for lasts the length that the data file
    // Resources/MonsterModels/placeholder_clips gives it, runs by game time and speed, sends the
    // file's animation events to its GameObject at their times (as a clip's events do) and then
    // moves on to the state the file names (none: it stays). A state the file doesn't name holds.
    public class Animator : Behaviour
    {
        internal sealed class Clip
        {
            public string state;
            public string tag;
            public float length;
            public string next;
            public List<KeyValuePair<float, string[]>> events = new List<KeyValuePair<float, string[]>>();
        }

        static Dictionary<string, Clip> s_clips;

        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        string m_state = "idle";
        float m_time;
        int m_nextEvent;
        int m_plays;

        public float speed { get; set; } = 1f;

        public void Play(string stateName) { Enter(stateName); }
        /// <summary>
        /// The duration is ignored and the switch happens at once, so IsInTransition stays false
        /// and the next-state info stays empty, unlike Unity's blended crossfade.
        /// </summary>
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Enter(stateName); }

        void Enter(string stateName)
        {
            m_state = stateName;
            m_time = 0f;
            m_nextEvent = 0;
            m_plays++;
        }

        static Clip Find(string state)
        {
            if (s_clips == null)
                s_clips = Load();
            Clip c;
            return state != null && s_clips.TryGetValue(state, out c) ? c : null;
        }

        // state,tag,length,next,events: "time method [argument]" separated by ';'
        static Dictionary<string, Clip> Load()
        {
            Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
            TextAsset file = Resources.Load("MonsterModels/placeholder_clips", typeof(TextAsset)) as TextAsset;
            if (file == null)
                return clips;
            string[] lines = file.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cols = lines[i].Trim().Split(',');
                if (cols.Length < 5)
                    continue;
                Clip c = new Clip { state = cols[0], tag = cols[1], length = float.Parse(cols[2], CultureInfo.InvariantCulture), next = cols[3] };
                foreach (string e in cols[4].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] words = e.Trim().Split(' ');
                    c.events.Add(new KeyValuePair<float, string[]>(float.Parse(words[0], CultureInfo.InvariantCulture), words));
                }
                c.events.Sort((a, b) => a.Key.CompareTo(b.Key));
                clips[c.state] = c;
            }
            return clips;
        }

        internal static void Forget() { s_clips = null; }

        // The animator's update, after the behaviours' Update: the events passed, then the next state.
        internal void Tick(float deltaTime)
        {
            Clip c = Find(m_state);
            if (c == null)
                return;
            m_time += deltaTime * speed;
            int plays = m_plays;
            while (m_nextEvent < c.events.Count && c.events[m_nextEvent].Key <= m_time)
            {
                string[] e = c.events[m_nextEvent++].Value;
                gameObject.SendMessage(e[1], e.Length > 2 ? e[2] : null, SendMessageOptions.DontRequireReceiver);
                if (m_destroyed || m_plays != plays)
                    return;   // an event played a state
            }
            if (m_time < c.length || string.IsNullOrEmpty(c.next))
                return;
            float over = m_time - c.length;
            Enter(c.next);
            m_time = over;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Clip c = Find(m_state);
            return new AnimatorStateInfo { m_name = m_state, m_tag = c == null ? null : c.tag };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[] { new AnimatorClipInfo { m_clip = new AnimationClip { name = m_state } } };
        }
        public bool IsInTransition(int layerIndex) { return false; }

        /// <summary>
        /// The value is only stored, and no transition reads it, unlike the conditions of a Unity
        /// controller.
        /// </summary>
        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public bool GetBool(string name) { bool v; return m_bools.TryGetValue(name, out v) && v; }
    }
}
