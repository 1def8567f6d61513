// Stand-in for UnityEngine's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI, AndroidJNIHelper, jvalue).
// There is no Java VM: each call is logged through Debug.Log as "[Android] <target>.<method>(<args>)"; calls that
// return Java objects return a new proxy AndroidJavaObject (named after the call) that logs too; other return values
// are the type's default. IntPtr handles are keys into a table of these proxies, strings and method ids.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct jvalue
    {
        public bool z;
        public sbyte b;
        public char c;
        public short s;
        public int i;
        public long j;
        public float f;
        public double d;
        public IntPtr l;
    }

    internal static class JavaHandles
    {
        private static readonly Dictionary<IntPtr, object> table = new Dictionary<IntPtr, object>();
        private static long next;

        public static IntPtr Add(object o)
        {
            var h = new IntPtr(++next);
            table[h] = o;
            return h;
        }

        public static void Clear() { table.Clear(); }

        public static object Get(IntPtr h)
        {
            object o;
            return table.TryGetValue(h, out o) ? o : null;
        }

        public static string Describe(object a)
        {
            if (a == null) return "null";
            if (a is string) return "\"" + a + "\"";
            if (a is AndroidJavaObject) return ((AndroidJavaObject)a).Description;
            if (a is bool) return (bool)a ? "true" : "false";
            if (a is IFormattable) return ((IFormattable)a).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            return a.ToString();
        }

        public static string Args(object[] args)
        {
            var sb = new StringBuilder();
            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (i > 0) sb.Append(", ");
                    sb.Append(Describe(args[i]));
                }
            }
            return sb.ToString();
        }

        public static void Log(string target, string method, object[] args)
        {
            Debug.Log("[Android] " + target + "." + method + "(" + Args(args) + ")");
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal string Description { get; private set; }
        private IntPtr rawObject;
        private IntPtr rawClass;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Description = className + "@" + ++counter;
            Debug.Log("[Android] new " + className + "(" + JavaHandles.Args(args) + ")");
        }

        protected AndroidJavaObject(string className, string description)
        {
            this.className = className;
            Description = description;
        }

        private static int counter;

        internal static AndroidJavaObject Proxy(string className, string description) { return new AndroidJavaObject(className, description); }

        public void Call(string methodName, params object[] args) { JavaHandles.Log(Description, methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            JavaHandles.Log(Description, methodName, args);
            return Result<ReturnType>(Description + "." + methodName + "()");
        }

        public void CallStatic(string methodName, params object[] args) { JavaHandles.Log(className, methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            JavaHandles.Log(className, methodName, args);
            return Result<ReturnType>(className + "." + methodName + "()");
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            Debug.Log("[Android] get " + Description + "." + fieldName);
            return Result<FieldType>(Description + "." + fieldName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Debug.Log("[Android] get " + className + "." + fieldName);
            return Result<FieldType>(className + "." + fieldName);
        }

        private static T Result<T>(string description)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)Proxy(description, description);
            // Strings, numbers, bools and arrays come back as null, zero or false here. Unity's
            // AndroidJavaObject converts the actual Java result, and it throws
            // AndroidJavaException when the method or field does not exist.
            return default(T);
        }

        public IntPtr GetRawObject()
        {
            if (rawObject == IntPtr.Zero) rawObject = JavaHandles.Add(this);
            return rawObject;
        }

        public IntPtr GetRawClass()
        {
            if (rawClass == IntPtr.Zero) rawClass = JavaHandles.Add(Proxy(className, className));
            return rawClass;
        }

        /// <summary>
        /// Does nothing in this stub. Unity's Dispose releases the Java reference that the object
        /// holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Any class name is accepted here and nothing is logged. Unity looks the class up through
        /// JNI and throws AndroidJavaException when it cannot be found.
        /// </summary>
        public AndroidJavaClass(string className) : base(className, className) { }
    }

    internal sealed class JavaMethodId
    {
        public string ClassName, Name, Signature;
    }

    public sealed class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
        {
            var cls = JavaHandles.Get(javaClass) as AndroidJavaObject;
            return JavaHandles.Add(new JavaMethodId { ClassName = cls != null ? cls.className : "?", Name = methodName, Signature = signature });
        }

        public static IntPtr GetMethodID(IntPtr javaClass, string methodName) { return GetMethodID(javaClass, methodName, ""); }

        /// <summary>Objects and strings become handles in l; numbers and bools go to their fields.</summary>
        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            var r = new jvalue[args == null ? 0 : args.Length];
            for (int i = 0; i < r.Length; i++)
            {
                object a = args[i];
                // A string becomes a table handle to the .NET string, like any other non-null
                // object. Unity's CreateJNIArgArray turns a string into a new Java string instead.
                if (a is bool) r[i].z = (bool)a;
                else if (a is int) r[i].i = (int)a;
                else if (a is long) r[i].j = (long)a;
                else if (a is float) r[i].f = (float)a;
                else if (a is double) r[i].d = (double)a;
                else if (a is short) r[i].s = (short)a;
                else if (a is char) r[i].c = (char)a;
                else if (a is AndroidJavaObject) r[i].l = ((AndroidJavaObject)a).GetRawObject();
                else if (a != null) r[i].l = JavaHandles.Add(a);
            }
            return r;
        }
    }

    public sealed class AndroidJNI
    {
        /// <summary>Logs the call; the returned handle is a new proxy object named after the call.</summary>
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            var target = JavaHandles.Get(obj) as AndroidJavaObject;
            var method = JavaHandles.Get(methodID) as JavaMethodId;
            var shown = new object[args == null ? 0 : args.Length];
            for (int i = 0; i < shown.Length; i++)
            {
                var v = args[i];
                shown[i] = v.l != IntPtr.Zero ? JavaHandles.Get(v.l) : (object)("jvalue(i=" + v.i + ", z=" + v.z + ", f=" + v.f.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
            }
            string targetName = target != null ? target.Description : "?";
            string methodName = method != null ? method.Name : "?";
            JavaHandles.Log(targetName, methodName, shown);
            return AndroidJavaObject.Proxy(targetName + "." + methodName + "()", targetName + "." + methodName + "()").GetRawObject();
        }
    }
}
