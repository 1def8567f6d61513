// Stand-in for HOTween (Holoville.HOTween tweening library): TweenParms and SequenceParms, the fluent
// settings a tween or sequence is built from.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Core
{
    /// <summary>Settings shared by tweens and sequences. Loops: 1 plays once, -1 loops forever.</summary>
    public abstract class ABSTweenComponentParms
    {
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] onCompleteParms;
        internal TweenDelegate.TweenCallback onStepComplete;

        internal void ApplyTo(ABSTweenComponent component)
        {
            component.delay = delay;
            component.loops = loops;
            component.loopType = loopType;
            component.autoKill = autoKill;
            component.onComplete = onComplete;
            component.onCompleteWParms = onCompleteWParms;
            component.onCompleteParms = onCompleteParms;
            component.onStepComplete = onStepComplete;
        }
    }
}

namespace Holoville.HOTween
{
    public class TweenParms : ABSTweenComponentParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType ease = HOTween.DefaultEase;

        /// <summary>Tweens the named field or property of the target to the value (a plain value or a plugin).</summary>
        public TweenParms Prop(string p_propName, object p_endVal)
        {
            props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
            return this;
        }

        public TweenParms Prop(string p_propName, ABSTweenPlugin p_plugin) { return Prop(p_propName, (object)p_plugin); }

        public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
        public TweenParms Loops(int p_loops) { loops = p_loops; return this; }
        public TweenParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }
        public TweenParms AutoKill(bool p_active) { autoKill = p_active; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
        public TweenParms OnStepComplete(TweenDelegate.TweenCallback p_function) { onStepComplete = p_function; return this; }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onCompleteWParms = p_function;
            onCompleteParms = p_funcParms;
            return this;
        }
    }

    public class SequenceParms : ABSTweenComponentParms
    {
        public SequenceParms Loops(int p_loops) { loops = p_loops; return this; }
        public SequenceParms AutoKill(bool p_active) { autoKill = p_active; return this; }
        public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
        public SequenceParms OnStepComplete(TweenDelegate.TweenCallback p_function) { onStepComplete = p_function; return this; }

        public SequenceParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onCompleteWParms = p_function;
            onCompleteParms = p_funcParms;
            return this;
        }
    }
}
