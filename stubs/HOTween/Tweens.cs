// Stand-in for HOTween (Holoville.HOTween tweening library): tweens and sequences. A tween moves named
// fields/properties of its target (found by reflection) from the values they hold when it starts to the end
// values; a sequence plays tweens, intervals and callbacks one after another.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Time line shared by tweens and sequences: a delay, then `loops` cycles of `duration` (loops &lt; 0: forever).
    /// </summary>
    public abstract class ABSTweenComponent : IHOTweenComponent
    {
        internal float duration, delay, elapsed;
        internal int loops = 1, cycle;
        internal LoopType loopType;
        internal bool autoKill = true, started, complete, killed, paused;
        internal TweenDelegate.TweenCallback onComplete, onStepComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] onCompleteParms;
        internal Sequence owner;

        public void Play() { if (!killed) paused = false; }
        public void Pause() { if (!killed) paused = true; }
        public virtual void Kill() { killed = true; }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }

        internal virtual bool TargetGone() { return false; }
        internal virtual int KillTweensOf(object target) { return 0; }

        /// <summary>Captures start values when the first cycle begins (after the delay).</summary>
        internal abstract void OnStart();
        internal virtual void OnCycleBegin(int newCycle) { }
        /// <summary>Shows the state at position `pos` (0..duration) of a cycle.</summary>
        internal abstract void Apply(float pos, bool backward);

        private void ApplyCycle(int c, float cycleTime)
        {
            bool backward = loopType == LoopType.Yoyo && c % 2 == 1;
            Apply(backward ? duration - cycleTime : cycleTime, backward);
        }

        /// <summary>Moves forward to the given time, firing step and complete callbacks on the way.</summary>
        internal void AdvanceTo(float time)
        {
            if (killed || complete) return;
            float full = FullDuration;
            if (time > full) time = full;
            while (!killed)
            {
                if (time < delay) { elapsed = time; return; }
                if (!started) { started = true; cycle = 0; OnStart(); if (killed) return; }
                float t = time - delay;
                if (duration > 0 && t < (cycle + 1) * duration)
                {
                    ApplyCycle(cycle, t - cycle * duration);
                    elapsed = time;
                    return;
                }
                ApplyCycle(cycle, duration);
                if (killed) return;
                cycle++;
                if (onStepComplete != null) onStepComplete();
                if ((loops >= 0 && cycle >= loops) || duration <= 0)
                {
                    elapsed = full;
                    complete = true;
                    if (onComplete != null) onComplete();
                    if (onCompleteWParms != null) onCompleteWParms(new TweenEvent(this, onCompleteParms));
                    if (autoKill && owner == null) Kill();
                    return;
                }
                OnCycleBegin(cycle);
            }
        }

        /// <summary>Moves to a time inside an owning sequence: forward with callbacks, backward without.</summary>
        internal void GoToLocal(float time)
        {
            if (killed) return;
            if (time >= elapsed) { AdvanceTo(time); return; }
            complete = false;
            elapsed = Math.Max(0f, time);
            if (!started) return;
            float t = Math.Max(0f, elapsed - delay);
            int c = duration > 0 ? (int)(t / duration) : 0;
            if (loops >= 0 && c >= loops) c = loops - 1;
            if (c < 0) c = 0;
            cycle = c;
            ApplyCycle(c, Math.Min(duration, t - c * duration));
        }

        internal void Rewind() { if (started) GoToLocal(0f); }
    }

    public class Tweener : ABSTweenComponent
    {
        internal object target;
        private EaseType ease;
        private readonly List<ABSTweenPlugin> plugins = new List<ABSTweenPlugin>();

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            Setup(duration, parms);
        }

        /// <summary>Starts over on the same target with new settings, as if just created by HOTween.To.</summary>
        public void ResetAndChangeParms(TweenType p_tweenType, float p_newDuration, TweenParms p_newParms)
        {
            Setup(p_newDuration, p_newParms);
            elapsed = 0;
            cycle = 0;
            started = complete = killed = paused = false;
            if (owner == null) HOTween.Register(this);
        }

        private void Setup(float newDuration, TweenParms parms)
        {
            duration = newDuration;
            parms.ApplyTo(this);
            ease = parms.ease;
            plugins.Clear();
            if (target == null) return;
            Type type = target.GetType();
            foreach (var prop in parms.props)
            {
                var member = FindMember(type, prop.Key);
                if (member == null)
                {
                    Debug.LogWarning("HOTween: " + type.Name + " has no field or property \"" + prop.Key + "\" to tween");
                    continue;
                }
                var given = prop.Value as ABSTweenPlugin;
                var plugin = given != null ? given.Clone() : ABSTweenPlugin.ForValue(prop.Value);
                if (!plugin.Bind(member))
                {
                    Debug.LogWarning("HOTween: cannot tween " + type.Name + "." + prop.Key + " to " + prop.Value);
                    continue;
                }
                plugins.Add(plugin);
            }
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0) return property;
                var field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (field != null) return field;
            }
            return null;
        }

        internal override bool TargetGone()
        {
            var unityObject = target as UnityEngine.Object;
            return target == null || (!ReferenceEquals(unityObject, null) && unityObject == null);
        }

        internal override int KillTweensOf(object t)
        {
            if (killed || !Equals(target, t)) return 0;
            Kill();
            return 1;
        }

        internal override void OnStart()
        {
            if (TargetGone()) { Kill(); return; }
            foreach (var plugin in plugins) plugin.Startup(target);
        }

        internal override void Apply(float pos, bool backward)
        {
            if (TargetGone()) { Kill(); return; }
            float r = duration > 0 ? Mathf.Clamp01(pos / duration) : 1f;
            foreach (var plugin in plugins)
                plugin.SetValue(target, plugin.Evaluate(EaseCurve.Evaluate(plugin.easeType ?? ease, r)));
        }
    }

    public class Sequence : ABSTweenComponent
    {
        private class Item
        {
            public float start;
            public ABSTweenComponent component;
            public TweenDelegate.TweenCallback callback;
            public TweenDelegate.TweenCallbackWParms callbackWParms;
            public object[] callbackParms;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastPos = -1f;

        public Sequence() : this(null) { }

        /// <summary>A sequence starts paused: it runs once Play is called.</summary>
        public Sequence(SequenceParms p_parms)
        {
            if (p_parms != null) p_parms.ApplyTo(this);
            paused = true;
            HOTween.Register(this);
        }

        /// <summary>Adds the tween (or sequence) at the end; returns the sequence's new duration.</summary>
        public float Append(IHOTweenComponent p_twMember)
        {
            var component = (ABSTweenComponent)p_twMember;
            HOTween.Unregister(component);
            component.owner = this;
            items.Add(new Item { start = duration, component = component });
            duration += component.FullDuration;
            return duration;
        }

        public float AppendInterval(float p_duration)
        {
            duration += p_duration;
            return duration;
        }

        public float AppendCallback(TweenDelegate.TweenCallback p_callback)
        {
            items.Add(new Item { start = duration, callback = p_callback });
            return duration;
        }

        public float AppendCallback(TweenDelegate.TweenCallbackWParms p_callback, params object[] p_callbackParms)
        {
            items.Add(new Item { start = duration, callbackWParms = p_callback, callbackParms = p_callbackParms });
            return duration;
        }

        public override void Kill()
        {
            base.Kill();
            foreach (var item in items)
                if (item.component != null) item.component.Kill();
        }

        internal override int KillTweensOf(object target)
        {
            int count = 0;
            foreach (var item in items)
                if (item.component != null) count += item.component.KillTweensOf(target);
            return count;
        }

        internal override void OnStart() { lastPos = -1f; }

        /// <summary>A Restart loop shows every member's start state again (latest first, so the earliest wins).</summary>
        internal override void OnCycleBegin(int newCycle)
        {
            if (loopType == LoopType.Restart)
                for (int i = items.Count - 1; i >= 0; i--)
                    if (items[i].component != null) items[i].component.Rewind();
            lastPos = -1f;
        }

        internal override void Apply(float pos, bool backward)
        {
            if (backward || pos < lastPos)
            {
                for (int i = items.Count - 1; i >= 0 && !killed; i--)
                {
                    var component = items[i].component;
                    if (component != null && component.started) component.GoToLocal(Math.Max(0f, pos - items[i].start));
                }
                lastPos = pos;
                return;
            }
            for (int i = 0; i < items.Count && !killed; i++)
            {
                var item = items[i];
                if (item.start > pos) break;
                if (item.component != null) item.component.GoToLocal(pos - item.start);
                else if (item.start > lastPos)
                {
                    if (item.callback != null) item.callback();
                    if (item.callbackWParms != null) item.callbackWParms(new TweenEvent(this, item.callbackParms));
                }
            }
            lastPos = pos;
        }
    }
}
