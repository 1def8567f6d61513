// Stand-in for UnityEngine (Unity engine): GameObject, Component, Behaviour, MonoBehaviour, coroutine yield types.
// Real object model: components, activation, Awake on add/activation, Find, coroutines. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool template;
        internal bool dontDestroyOnLoad;
        private readonly Transform transformField;
        private string tagField = "Untagged";

        public GameObject() : this("New Game Object") { }

        /// <summary>A new active root object in the scene (a template holder while an asset file is being read).</summary>
        public GameObject(string name)
        {
            this.name = name;
            template = Engine.templateDepth > 0;
            transformField = (Transform)AddComponentNoAwake(typeof(Transform));
            if (!template) Engine.sceneObjects.Add(this);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is stored as the tag here, and null becomes "Untagged"; Unity instead rejects
        /// a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return tagField; } set { tagField = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformField; t != null; t = t.parentField)
                {
                    var go = t.gameObject;
                    if (go.destroyed || go.template || !go.activeSelfField) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            // Deactivating only clears the flag, so no OnDisable runs here; Unity sends OnDisable
            // to the enabled behaviours of an object that becomes inactive.
            if (value) Engine.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            var c = AddComponentNoAwake(componentType);
            var mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy) Engine.AwakeBehaviour(mb);
            return c;
        }

        internal Component AddComponentNoAwake(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
                throw new ArgumentException("AddComponent: not a concrete Component type: " + componentType);
            if (componentType == typeof(Transform) && transformField != null) return transformField;
            var previous = Engine.constructingOwner;
            Engine.constructingOwner = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(componentType, true); }
            catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
            finally { Engine.constructingOwner = previous; }
            c.owner = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (!c.destroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transformField.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (destroyed || (!includeInactive && !activeInHierarchy)) return;
            foreach (var c in components)
            {
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            }
            foreach (var child in transformField.children) child.gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transformField; t != null; t = t.parentField)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Finds an active object by name, or by path ("a/b/c") starting at an object named like the first part.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            var candidates = new List<GameObject>();
            foreach (var go in Engine.sceneObjects)
            {
                if (!go.destroyed && go.name == first && go.activeInHierarchy) candidates.Add(go);
            }
            // Roots first, as a path names a hierarchy from its top.
            candidates.Sort((a, b) => (a.transform.parentField == null ? 0 : 1).CompareTo(b.transform.parentField == null ? 0 : 1));
            foreach (var go in candidates)
            {
                if (slash < 0) return go;
                var t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>First active scene object with this tag (used by Camera.main).</summary>
        internal static GameObject FindWithTag(string tag)
        {
            foreach (var go in Engine.sceneObjects)
            {
                if (!go.destroyed && go.tagField == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public Component() { owner = Engine.constructingOwner; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner == null ? null : owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        internal override string GetObjectName() { return owner == null ? base.GetObjectName() : owner.name; }
        internal override void SetObjectName(string value) { if (owner == null) base.SetObjectName(value); else owner.name = value; }

        public Animation animation { get { return owner.GetComponent<Animation>(); } }
        public Collider collider { get { return owner.GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return owner.GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        /// <summary>
        /// The setter only stores the flag, so no OnEnable or OnDisable is sent; Unity sends them
        /// when the enabled state of a behaviour on an active object changes.
        /// </summary>
        public bool enabled { get { return enabledField; } set { enabledField = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield; it then resumes in the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Done from the frame after it was made (Resources.UnloadUnusedAssets).</summary>
    public class AsyncOperation : YieldInstruction
    {
        private readonly int doneFrame;

        internal AsyncOperation() { doneFrame = Time.frameCount + 1; }

        public bool isDone { get { return Time.frameCount >= doneFrame; } }
    }

    /// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool OwnerAlive { get { return !IsNull(owner) && !owner.destroyPending && owner.gameObject.activeInHierarchy; } }

        private static bool IsNull(Object o) { return Object.IsNull(o); }

        /// <summary>Ready to resume in the coroutine phase (after Update) of the current frame.</summary>
        internal bool ReadyAfterUpdate
        {
            get
            {
                if (done || waitingOn is WaitForEndOfFrame) return false;
                var op = waitingOn as AsyncOperation;
                if (op != null) return op.isDone;
                var co = waitingOn as Coroutine;
                if (co != null) return co.done;
                var www = waitingOn as WWW;
                if (www != null) return www.isDone;
                return yieldFrame < Time.frameCount;
            }
        }

        internal void Advance()
        {
            waitingOn = null;
            while (true)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    done = true;
                    stack.Clear();
                    Engine.ReportException(e);
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                var current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null) { stack.Push(nested); continue; }
                waitingOn = current;
                yieldFrame = Time.frameCount;
                return;
            }
        }
    }
}
