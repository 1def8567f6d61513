// Stand-in for UnityEngine (Unity engine): legacy Animation, AnimationState, AnimationClip, AnimationEvent.
// Clip times advance each frame in the player loop; a clip's events fire when its time passes them, dispatched by
// function name to the MonoBehaviours of the animated object. No poses are sampled; blending is not simulated:
// CrossFade switches at once (the fade length is ignored).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }

    public class TrackedReference
    {
    }

    public sealed class AnimationEvent
    {
        public AnimationEvent()
        {
            stringParameter = "";
            functionName = "";
        }

        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public string functionName { get; set; }
        public float time { get; set; }
        /// <summary>The state whose playing fired this event (set on the copy handed to receivers).</summary>
        public AnimationState animationState { get; internal set; }

        internal AnimationEvent CopyFor(AnimationState state)
        {
            var e = (AnimationEvent)MemberwiseClone();
            e.animationState = state;
            return e;
        }
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        public AnimationClip() { frameRate = 30f; }

        public float length { get; set; }
        public float frameRate { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
            set
            {
                eventList.Clear();
                if (value != null) foreach (var e in value) AddEvent(e);
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
            eventList.Sort((a, b) => a.time.CompareTo(b.time));
        }

        internal List<AnimationEvent> EventList { get { return eventList; } }

        internal override Object CloneObject()
        {
            var copy = (AnimationClip)base.CloneObject();
            copy.events = events;
            return copy;
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal readonly Animation owner;
        internal bool queued;
        internal int version;
        internal bool endReached;
        private float timeField;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            speed = 1f;
            weight = 0f;
            wrapMode = WrapMode.Default;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }

        public float time
        {
            get { return timeField; }
            set { timeField = value; version++; endReached = false; }
        }

        public float length { get { return clip == null ? 0f : clip.length; } }

        /// <summary>time / length; goes past 1 for looping and clamped clips that keep playing.</summary>
        public float normalizedTime
        {
            get { return length > 0f ? timeField / length : (enabled || timeField > 0f ? 1f : 0f); }
            set { time = value * length; }
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                var mode = wrapMode;
                if (mode == WrapMode.Default) mode = owner.wrapMode;
                if (mode == WrapMode.Default && clip != null) mode = clip.wrapMode;
                return mode == WrapMode.Default ? WrapMode.Once : mode;
            }
        }

        internal void SetTimeSilently(float t) { timeField = t; }

        internal AnimationState CloneFor(Animation newOwner)
        {
            var s = new AnimationState(newOwner, clip, name);
            s.enabled = enabled; s.weight = weight; s.speed = speed; s.layer = layer; s.wrapMode = wrapMode;
            s.queued = queued; s.timeField = timeField;
            return s;
        }
    }

    public sealed class Animation : Behaviour, IFrameTicked, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();

        public Animation()
        {
            playAutomatically = true;
            wrapMode = WrapMode.Default;
        }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; }
        public WrapMode wrapMode { get; set; }

        public bool isPlaying
        {
            get
            {
                foreach (var s in states) if (s.enabled) return true;
                return false;
            }
        }

        public AnimationState this[string name] { get { return Find(name); } }

        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        private AnimationState Find(string name)
        {
            foreach (var s in states) if (!s.queued && s.name == name) return s;
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) throw new NullReferenceException("AddClip: clip is null (" + newName + ")");
            var old = Find(newName);
            if (old != null) states.Remove(old);
            states.Add(new AnimationState(this, clip, newName));
            if (this.clip == null) this.clip = clip;
        }

        public bool Play() { return clip != null && Play(DefaultStateName()); }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            var state = Find(animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            StopOthers(state, mode);
            Start(state);
            return true;
        }

        public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }

        public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }

        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        /// <summary>Plays a copy of the state once every other state has stopped.</summary>
        public AnimationState CrossFadeQueued(string animation) { return CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers); }

        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers); }

        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            var state = Find(animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return null;
            }
            var copy = state.CloneFor(this);
            copy.queued = true;
            copy.enabled = false;
            copy.SetTimeSilently(0f);
            states.Add(copy);
            if (queue == QueueMode.PlayNow)
            {
                StopOthers(copy, PlayMode.StopAll);
                Start(copy);
            }
            return copy;
        }

        public void Stop()
        {
            states.RemoveAll(s => s.queued);
            foreach (var s in states) StopState(s);
        }

        public void Stop(string name)
        {
            states.RemoveAll(s => s.queued && s.name == name);
            var state = Find(name);
            if (state != null) StopState(state);
        }

        public void Rewind()
        {
            foreach (var s in states) s.time = 0f;
        }

        public void Rewind(string name)
        {
            foreach (var s in states) if (s.name == name) s.time = 0f;
        }

        public bool IsPlaying(string name)
        {
            foreach (var s in states) if (s.enabled && s.name == name) return true;
            return false;
        }

        private string DefaultStateName()
        {
            foreach (var s in states) if (s.clip == clip) return s.name;
            AddClip(clip, clip.name);
            return clip.name;
        }

        private void StopOthers(AnimationState keep, PlayMode mode)
        {
            foreach (var s in states.ToArray())
            {
                if (s == keep || (mode == PlayMode.StopSameLayer && s.layer != keep.layer)) continue;
                if (s.queued) states.Remove(s);
                else if (s.enabled) StopState(s);
            }
        }

        private static void Start(AnimationState s)
        {
            if (s.enabled) return;
            s.enabled = true;
            s.endReached = false;
            s.weight = 1f;
        }

        private void StopState(AnimationState s)
        {
            s.enabled = false;
            s.weight = 0f;
            s.time = 0f;
            if (s.queued) states.Remove(s);
        }

        void IFrameTicked.Tick(float deltaTime)
        {
            bool othersPlaying = false;
            foreach (var s in states) if (s.enabled) othersPlaying = true;
            if (!othersPlaying)
            {
                foreach (var s in states)
                {
                    if (s.queued) { Start(s); break; }
                }
            }
            foreach (var s in states.ToArray())
            {
                if (s.enabled && states.Contains(s)) Advance(s, deltaTime);
            }
        }

        private void Advance(AnimationState s, float deltaTime)
        {
            float len = s.length;
            float prev = s.time;
            float next = prev + deltaTime * s.speed;
            var mode = s.EffectiveWrap;
            s.SetTimeSilently(next);
            int version = s.version;
            // PingPong is treated as Loop here: time only runs forward, and every cycle fires its
            // events in forward order. Unity plays every second PingPong cycle backwards.
            bool loop = mode == WrapMode.Loop || mode == WrapMode.PingPong;
            if (loop)
            {
                if (len <= 0f)
                {
                    if (prev <= 0f) Fire(s, version, 0f, 0f, true);
                    return;
                }
                float cycleStart = (float)Math.Floor(prev / len) * len;
                float localPrev = prev - cycleStart;
                for (int guard = 0; guard < 1000; guard++)
                {
                    float localEnd = next - cycleStart;
                    if (localEnd >= len)
                    {
                        if (!Fire(s, version, localPrev, len, true)) return;
                        cycleStart += len;
                        localPrev = 0f;
                    }
                    else
                    {
                        Fire(s, version, localPrev, localEnd, false);
                        return;
                    }
                }
                return;
            }
            if (s.endReached) return; // clamped past the end: nothing left to fire
            bool reachedEnd = next >= len;
            if (!Fire(s, version, prev, Math.Min(next, len), reachedEnd)) return;
            if (reachedEnd)
            {
                s.endReached = true;
                if (mode != WrapMode.ClampForever) StopState(s);
            }
        }

        /// <summary>Fires events with from &lt;= time &lt; to (and time == to when inclusive). False if a receiver
        /// stopped, rewound or restarted the state.</summary>
        private bool Fire(AnimationState s, int version, float from, float to, bool inclusiveEnd)
        {
            if (s.clip == null) return true;
            foreach (var e in s.clip.EventList.ToArray())
            {
                if (e.time < from || e.time > to || (e.time == to && !inclusiveEnd)) continue;
                Dispatch(e.CopyFor(s));
                if (!s.enabled || s.version != version || Object.IsNull(this)) return false;
            }
            return true;
        }

        private void Dispatch(AnimationEvent e)
        {
            bool received = false;
            foreach (var c in gameObject.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                // Each receiver is tried with the event itself, then with no argument, then with
                // the string, the int and the float parameter. Unity can also pass an
                // objectReferenceParameter to a method that takes an Object, and this stub's
                // AnimationEvent has no such parameter.
                if (Engine.HasMessage(mb, e.functionName, e)) { Engine.Send(mb, e.functionName, e); received = true; }
                else if (Engine.HasMessage(mb, e.functionName)) { Engine.Send(mb, e.functionName); received = true; }
                else if (Engine.HasMessage(mb, e.functionName, e.stringParameter ?? "")) { Engine.Send(mb, e.functionName, e.stringParameter ?? ""); received = true; }
                else if (Engine.HasMessage(mb, e.functionName, e.intParameter)) { Engine.Send(mb, e.functionName, e.intParameter); received = true; }
                else if (Engine.HasMessage(mb, e.functionName, e.floatParameter)) { Engine.Send(mb, e.functionName, e.floatParameter); received = true; }
            }
            if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
        }

        internal override void OnCloned()
        {
            var copies = new List<AnimationState>();
            foreach (var s in states) copies.Add(s.CloneFor(this));
            states = copies;
        }
    }
}
