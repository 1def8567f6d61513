// Stand-in for HOTween (Holoville.HOTween tweening library): the HOTween entry point, which is also the
// hidden MonoBehaviour that advances every running tween by Time.deltaTime each frame, and the public
// enums, delegates and callback data. No rendering.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine, EaseOutSine, EaseInOutSine,
        EaseInQuad, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart,
        EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc,
        EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInBounce, EaseOutBounce, EaseInOutBounce
    }

    /// <summary>Restart jumps back to the start values at each new loop; Yoyo plays every other loop backwards.</summary>
    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear, Curved }

    public enum TweenType { To }

    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }

    /// <summary>What a TweenCallbackWParms receives: the tween that called it and the parameters given with the callback.</summary>
    public class TweenEvent
    {
        internal TweenEvent(IHOTweenComponent tween, object[] parms) { this.tween = tween; this.parms = parms; }
        public IHOTweenComponent tween { get; private set; }
        public object[] parms { get; private set; }
    }

    public interface IHOTweenComponent
    {
        void Play();
        void Pause();
        void Kill();
    }

    /// <summary>
    /// Creates tweens and kills them. The first tween or sequence creates a GameObject "HOTween" (kept across
    /// scene loads) carrying this component, whose Update advances every running tween by the scaled frame time.
    /// </summary>
    public class HOTween : MonoBehaviour
    {
        internal const EaseType DefaultEase = EaseType.EaseOutQuad;
        private static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
        private static HOTween driver;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var tweener = new Tweener(p_target, p_duration, p_parms);
            Register(tweener);
            return tweener;
        }

        /// <summary>Kills every tween of the target, including tweens of it nested in sequences.</summary>
        public static int Kill(object p_target)
        {
            int count = 0;
            foreach (var component in running.ToArray())
                count += component.KillTweensOf(p_target);
            return count;
        }

        public static int Kill(Tweener p_tweener) { return KillOne(p_tweener); }

        public static int Kill(Sequence p_sequence) { return KillOne(p_sequence); }

        private static int KillOne(ABSTweenComponent component)
        {
            if (component == null || component.killed) return 0;
            component.Kill();
            return 1;
        }

        internal static void Register(ABSTweenComponent component)
        {
            if (driver == null)
            {
                // No driver (first use, or the engine was reset and its objects destroyed): tweens left from
                // before belong to a world that is gone.
                running.Clear();
                var go = new GameObject("HOTween");
                driver = go.AddComponent<HOTween>();
                DontDestroyOnLoad(go);
            }
            if (!running.Contains(component)) running.Add(component);
        }

        /// <summary>Called when a tween becomes part of a sequence, which drives it from then on.</summary>
        internal static void Unregister(ABSTweenComponent component) { running.Remove(component); }

        private void Update()
        {
            if (driver != this) return;
            float dt = Time.deltaTime;
            foreach (var component in running.ToArray())
            {
                if (component.killed) continue;
                if (component.TargetGone()) { component.Kill(); continue; }
                if (!component.paused && !component.complete) component.AdvanceTo(component.elapsed + dt);
            }
            running.RemoveAll(c => c.killed);
        }
    }
}
