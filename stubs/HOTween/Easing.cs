// Stand-in for HOTween (Holoville.HOTween tweening library): the ease curves, mapping the linear progress
// 0..1 of a tween to eased progress (Penner's equations: sine, power, expo, circ, elastic, back, bounce).
using System;

namespace Holoville.HOTween.Core.Easing
{
    public static class EaseCurve
    {
        /// <summary>
        /// The Back overshoot is fixed here for every tween, where HOTween lets a tween pass its
        /// own overshoot with the ease.
        /// </summary>
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case EaseType.EaseInQuad: return In(t, 2);
                case EaseType.EaseOutQuad: return Out(t, 2);
                case EaseType.EaseInOutQuad: return InOut(t, 2);
                case EaseType.EaseInCubic: return In(t, 3);
                case EaseType.EaseOutCubic: return Out(t, 3);
                case EaseType.EaseInOutCubic: return InOut(t, 3);
                case EaseType.EaseInQuart: return In(t, 4);
                case EaseType.EaseOutQuart: return Out(t, 4);
                case EaseType.EaseInOutQuart: return InOut(t, 4);
                case EaseType.EaseInQuint: return In(t, 5);
                case EaseType.EaseOutQuint: return Out(t, 5);
                case EaseType.EaseInOutQuint: return InOut(t, 5);
                case EaseType.EaseInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case EaseType.EaseOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseInOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2;
                case EaseType.EaseInCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case EaseType.EaseOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case EaseType.EaseInOutCirc:
                    return t < 0.5f ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2
                                    : ((float)Math.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1f) / 2;
                case EaseType.EaseInElastic: return 1f - OutElastic(1f - t);
                case EaseType.EaseOutElastic: return OutElastic(t);
                case EaseType.EaseInOutElastic: return t < 0.5f ? (1f - OutElastic(1f - 2 * t)) / 2 : (1f + OutElastic(2 * t - 1)) / 2;
                case EaseType.EaseInBack: return t * t * ((BackOvershoot + 1) * t - BackOvershoot);
                case EaseType.EaseOutBack: { float u = t - 1; return u * u * ((BackOvershoot + 1) * u + BackOvershoot) + 1; }
                case EaseType.EaseInOutBack:
                {
                    const float s = BackOvershoot * 1.525f;
                    float u = 2 * t;
                    if (u < 1) return u * u * ((s + 1) * u - s) / 2;
                    u -= 2;
                    return (u * u * ((s + 1) * u + s) + 2) / 2;
                }
                case EaseType.EaseInBounce: return 1f - OutBounce(1f - t);
                case EaseType.EaseOutBounce: return OutBounce(t);
                case EaseType.EaseInOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2 * t)) / 2 : (1f + OutBounce(2 * t - 1)) / 2;
                default: return t;
            }
        }

        private static float In(float t, int p) { return (float)Math.Pow(t, p); }
        private static float Out(float t, int p) { return 1f - (float)Math.Pow(1 - t, p); }
        private static float InOut(float t, int p)
        {
            return t < 0.5f ? (float)Math.Pow(2, p - 1) * (float)Math.Pow(t, p) : 1f - (float)Math.Pow(2 - 2 * t, p) / 2;
        }

        /// <summary>Amplitude 1, period 0.3 of the duration.</summary>
        private static float OutElastic(float t)
        {
            if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
            // Amplitude 1 and this period are fixed here, where HOTween lets a tween pass its own
            // elastic amplitude and period.
            const double period = 0.3;
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period) + 1);
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
