// Stand-in for HOTween (Holoville.HOTween tweening library): plugins, i.e. how one field or property moves
// between its start and end value: plain values (float, int, double, Vector2/3/4, Color, Color32),
// PlugQuaternion (through Euler angles, shortest way unless Beyond360) and PlugVector3Path.
using System;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
    public abstract class ABSTweenPlugin
    {
        /// <summary>The plugin's own ease, if it was given one; otherwise the tween's ease applies.</summary>
        internal EaseType? easeType;
        internal bool isRelative;
        private MemberInfo member;
        internal Type valueType;

        internal ABSTweenPlugin Clone() { return (ABSTweenPlugin)MemberwiseClone(); }

        internal static ABSTweenPlugin ForValue(object endValue)
        {
            if (endValue is Quaternion) return new PlugQuaternion((Quaternion)endValue);
            return new PlugValue(endValue);
        }

        internal bool Bind(MemberInfo m)
        {
            member = m;
            var property = m as PropertyInfo;
            valueType = property != null ? property.PropertyType : ((FieldInfo)m).FieldType;
            return Accepts(valueType);
        }

        internal object GetValue(object target)
        {
            var property = member as PropertyInfo;
            return property != null ? property.GetValue(target, null) : ((FieldInfo)member).GetValue(target);
        }

        internal void SetValue(object target, object value)
        {
            var property = member as PropertyInfo;
            if (property != null) property.SetValue(target, value, null);
            else ((FieldInfo)member).SetValue(target, value);
        }

        internal void Startup(object target) { OnStartup(GetValue(target)); }

        internal abstract bool Accepts(Type type);
        internal abstract void OnStartup(object startValue);
        /// <summary>The value at eased progress t (0 = start, 1 = end; beyond for overshooting eases).</summary>
        internal abstract object Evaluate(float t);
    }

    /// <summary>A plain end value; an int or float end value is converted to the member's number type.</summary>
    internal class PlugValue : ABSTweenPlugin
    {
        private readonly object given;
        private object start, end;

        internal PlugValue(object endValue) { given = endValue; }

        internal override bool Accepts(Type type)
        {
            if (given == null) return false;
            if (type == typeof(float) || type == typeof(int) || type == typeof(double))
            {
                if (!(given is IConvertible) || given is string || given is bool) return false;
                end = Convert.ChangeType(given, type);
                return true;
            }
            if (type == typeof(Color32) && given is Color) { end = (Color32)(Color)given; return true; }
            if (type == typeof(Color) && given is Color32) { end = (Color)(Color32)given; return true; }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Color32))
            {
                if (given.GetType() != type) return false;
                end = given;
                return true;
            }
            return false;
        }

        internal override void OnStartup(object startValue) { start = startValue; }

        internal override object Evaluate(float t)
        {
            if (valueType == typeof(float)) { float a = (float)start, b = (float)end; return a + (b - a) * t; }
            if (valueType == typeof(double)) { double a = (double)start, b = (double)end; return a + (b - a) * t; }
            if (valueType == typeof(int)) { int a = (int)start, b = (int)end; return (int)Math.Round(a + (double)(b - a) * t); }
            if (valueType == typeof(Vector2)) { Vector2 a = (Vector2)start, b = (Vector2)end; return a + (b - a) * t; }
            if (valueType == typeof(Vector3)) { Vector3 a = (Vector3)start, b = (Vector3)end; return a + (b - a) * t; }
            if (valueType == typeof(Vector4)) { Vector4 a = (Vector4)start, b = (Vector4)end; return a + (b - a) * t; }
            if (valueType == typeof(Color)) { Color a = (Color)start, b = (Color)end; return a + (b - a) * t; }
            Color32 c = (Color32)start, d = (Color32)end;
            return new Color32(Channel(c.r, d.r, t), Channel(c.g, d.g, t), Channel(c.b, d.b, t), Channel(c.a, d.a, t));
        }

        private static byte Channel(byte a, byte b, float t) { return (byte)Math.Max(0, Math.Min(255, Math.Round(a + (b - a) * (double)t))); }
    }
}

namespace Holoville.HOTween.Plugins
{
    using Holoville.HOTween.Plugins.Core;

    /// <summary>
    /// Tweens a Quaternion through its Euler angles. Each angle takes the shortest way (at most 180 degrees)
    /// unless Beyond360 is set, in which case the end angles are used as given (AngleAxis(359) is a full turn).
    /// </summary>
    public class PlugQuaternion : ABSTweenPlugin
    {
        private readonly Quaternion endValue;
        private bool beyond360;
        private Vector3 startEuler, change;

        public PlugQuaternion(Quaternion p_endVal, EaseType p_easeType, bool p_isRelative)
        {
            endValue = p_endVal;
            easeType = p_easeType;
            isRelative = p_isRelative;
        }

        internal PlugQuaternion(Quaternion endVal) { endValue = endVal; }

        public PlugQuaternion Beyond360() { return Beyond360(true); }
        public PlugQuaternion Beyond360(bool p_beyond360) { beyond360 = p_beyond360; return this; }

        internal override bool Accepts(Type type) { return type == typeof(Quaternion); }

        internal override void OnStartup(object startValue)
        {
            startEuler = ((Quaternion)startValue).eulerAngles;
            Vector3 endEuler = endValue.eulerAngles;
            change = isRelative ? endEuler : endEuler - startEuler;
            if (!beyond360)
                change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
        }

        private static float Shortest(float angle)
        {
            angle %= 360f;
            if (angle > 180f) angle -= 360f;
            else if (angle < -180f) angle += 360f;
            return angle;
        }

        internal override object Evaluate(float t) { return Quaternion.Euler(startEuler + change * t); }
    }

    /// <summary>Moves a Vector3 along the given points: straight segments at even speed, or a Catmull-Rom curve.</summary>
    public class PlugVector3Path : ABSTweenPlugin
    {
        private readonly Vector3[] path;
        private readonly PathType pathType;
        private float[] lengths;

        public PlugVector3Path(Vector3[] p_path, EaseType p_easeType, PathType p_pathType)
        {
            path = p_path;
            easeType = p_easeType;
            pathType = p_pathType;
        }

        internal override bool Accepts(Type type) { return type == typeof(Vector3) && path != null && path.Length > 0; }

        /// <summary>
        /// The start value passed in is ignored, so the path always begins at path[0]. In HOTween
        /// the target's current position becomes the start of the path unless it already equals the
        /// first point. Here, an object that is away from path[0] jumps there at the first step
        /// instead of travelling to it.
        /// </summary>
        internal override void OnStartup(object startValue)
        {
            lengths = new float[path.Length];
            for (int i = 1; i < path.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(path[i - 1], path[i]);
        }

        internal override object Evaluate(float t)
        {
            int last = path.Length - 1;
            if (last == 0) return path[0];
            if (pathType == PathType.Curved)
            {
                // Progress is split evenly between points by index, so a curved path moves faster
                // over long spans than over short ones. With points 0, 1 and 11 on one axis, t =
                // 0.5 reaches the middle point at 1. HOTween instead moves along curved paths at
                // constant speed by way of a length table.
                float u = Mathf.Clamp01(t) * last;
                int i = Math.Min((int)u, last - 1);
                return CatmullRom(path[Math.Max(i - 1, 0)], path[i], path[i + 1], path[Math.Min(i + 2, last)], u - i);
            }
            float total = lengths[last];
            if (total <= 0f) return path[last];
            float d = t * total;
            int s = 1;
            while (s < last && lengths[s] < d) s++;
            float segment = lengths[s] - lengths[s - 1];
            float f = segment > 0f ? (d - lengths[s - 1]) / segment : 1f;
            return path[s - 1] + (path[s] - path[s - 1]) * f;
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
        {
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }
}
