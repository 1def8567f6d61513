// Stand-in for UnityEngine (Unity engine): the player loop (Awake/Start/Update/LateUpdate, coroutines, animation,
// end-of-frame, deferred destroys, OnDestroy, OnApplicationPause/Quit, OnLevelWasLoaded) and the scene table,
// plus the host API UnityEngine.StandIn.Player that drives it. No rendering.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Components the loop advances each frame after Update (Animation, AudioSource).</summary>
    internal interface IFrameTicked
    {
        void Tick(float deltaTime);
    }

    internal static class Engine
    {
        internal static GameObject constructingOwner;
        internal static int templateDepth;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> ticked = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static string loadedLevelName = "";
        internal static int loadedLevel = -1;
        private static string pendingLevel;
        internal static bool inFrame;
        /// <summary>While a scene is being built, Awake waits until every object of it exists (as in Unity).</summary>
        private static int awakeSuspended;

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static void Register(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
            if (c is IFrameTicked) ticked.Add(c);
        }

        // ---- messages ----

        /// <summary>The most derived instance method of that name (any visibility) whose parameters take the arguments.</summary>
        private static MethodInfo FindMessage(Type type, string name, object[] args)
        {
            Dictionary<string, MethodInfo> byName;
            if (!messageCache.TryGetValue(type, out byName)) messageCache[type] = byName = new Dictionary<string, MethodInfo>();
            string key = name + "/" + args.Length;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length != args.Length) continue;
                    bool ok = true;
                    for (int i = 0; i < ps.Length && ok; i++)
                    {
                        ok = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    }
                    if (ok) { found = m; break; }
                }
            }
            byName[key] = found;
            return found;
        }

        internal static bool HasMessage(Object target, string name, params object[] args)
        {
            return FindMessage(target.GetType(), name, args) != null;
        }

        /// <summary>Calls the message if the target declares it; exceptions are logged, as Unity does.</summary>
        internal static void Send(Object target, string name, params object[] args)
        {
            var m = FindMessage(target.GetType(), name, args);
            if (m == null) return;
            // The return value of the invoked method is discarded, so an Awake or Start declared
            // as IEnumerator never has its body run, whereas Unity runs IEnumerator Start as a
            // coroutine.
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); }
        }

        internal static void ReportException(Exception e)
        {
            Debug.LogException(e);
        }

        internal static void AwakeBehaviour(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed || awakeSuspended > 0) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        /// <summary>Awake for every not yet awoken behaviour in the active part of this hierarchy.</summary>
        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.awoken && !mb.destroyed && go.activeInHierarchy) AwakeBehaviour(mb);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (!child.destroyed) AwakeHierarchy(child.gameObject);
            }
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabledField && b.gameObject.activeInHierarchy;
        }

        /// <summary>Sends a message to every awoken behaviour of an active object (pause, quit, level loaded).</summary>
        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Send(b, name, args);
            }
        }

        // ---- frame ----

        internal static void Step(float deltaTime)
        {
            if (inFrame) throw new InvalidOperationException("Player.Step called from inside a frame");
            inFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                Input.BeginFrame();
                ProcessDestroys(); // destroys requested between frames (by the host) take effect now
                behaviours.RemoveAll(b => b.destroyed);
                ticked.RemoveAll(c => c.destroyed);
                coroutines.RemoveAll(c => c.done);

                // No FixedUpdate or OnGUI message is sent anywhere in this frame sequence, unlike
                // Unity's player loop, so code relying on them never runs under this stub.
                for (int i = 0; i < behaviours.Count; i++)
                {
                    var b = behaviours[i];
                    if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
                }
                foreach (var b in behaviours.ToArray())
                {
                    if (b.started && Live(b)) Send(b, "Update");
                }
                foreach (var co in coroutines.ToArray())
                {
                    if (co.done) continue;
                    if (!co.OwnerAlive) { co.done = true; continue; }
                    if (co.ReadyAfterUpdate) co.Advance();
                }
                float dt = Time.deltaTime;
                foreach (var c in ticked.ToArray())
                {
                    var b = c as Behaviour;
                    if (!c.destroyed && (b == null || b.enabledField) && c.gameObject.activeInHierarchy) ((IFrameTicked)c).Tick(dt);
                }
                foreach (var b in behaviours.ToArray())
                {
                    if (b.started && Live(b)) Send(b, "LateUpdate");
                }
                ProcessDestroys();
                foreach (var co in coroutines.ToArray())
                {
                    if (co.done || !(co.waitingOn is WaitForEndOfFrame)) continue;
                    if (!co.OwnerAlive) { co.done = true; continue; }
                    co.Advance();
                }
                ProcessDestroys();
                if (pendingLevel != null)
                {
                    var level = pendingLevel;
                    pendingLevel = null;
                    LoadLevelNow(level);
                    ProcessDestroys();
                }
            }
            finally
            {
                Input.EndFrame();
                inFrame = false;
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj) || obj.destroyPending) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed: " + obj.name);
                return;
            }
            obj.destroyPending = true;
            pendingDestroy.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null) DestroyGameObject(go, true);
            else if (c is Transform) DestroyGameObject(c.gameObject, true);
            else if (c != null) DestroyComponent(c, true);
            else obj.DestroyInternal();
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.children) if (!child.gameObject.destroyed) Collect(child.gameObject, list);
        }

        private static void DestroyGameObject(GameObject go, bool sendMessages)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            // On this path only OnDestroy is sent, and only to behaviours that were awoken. Unity
            // sends OnDisable to each enabled behaviour before OnDestroy.
            if (sendMessages)
            {
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        var mb = c as MonoBehaviour;
                        if (mb != null && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                    }
                }
            }
            go.transform.Detach();
            foreach (var g in all)
            {
                foreach (var c in g.components) c.DestroyInternal();
                g.DestroyInternal();
            }
            sceneObjects.RemoveAll(o => o.destroyed);
        }

        private static void DestroyComponent(Component c, bool sendMessages)
        {
            var mb = c as MonoBehaviour;
            if (sendMessages && mb != null && mb.awoken) Send(mb, "OnDestroy");
            c.gameObject.components.Remove(c);
            c.DestroyInternal();
        }

        // ---- scenes ----

        internal static void LoadLevel(string name)
        {
            // An unknown level name throws ArgumentException here, while Unity's
            // Application.LoadLevel logs an error and leaves the current scene loaded.
            if (SceneIndex(name) < 0) throw new ArgumentException("Level '" + name + "' is not in the scene table (Player.AddScene)");
            if (inFrame) pendingLevel = name;
            else LoadLevelNow(name);
        }

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < scenes.Count; i++) if (scenes[i].Key == name) return i;
            return -1;
        }

        private static void LoadLevelNow(string name)
        {
            int index = SceneIndex(name);
            if (index < 0) throw new ArgumentException("Level '" + name + "' is not in the scene table (Player.AddScene)");
            foreach (var go in sceneObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parentField == null && !go.dontDestroyOnLoad) DestroyGameObject(go, true);
            }
            ProcessDestroys();
            loadedLevelName = name;
            loadedLevel = index;
            if (scenes[index].Value != null)
            {
                awakeSuspended++;
                try { scenes[index].Value(); }
                finally { awakeSuspended--; }
                foreach (var go in sceneObjects.ToArray())
                {
                    if (!go.destroyed && go.transform.parentField == null) AwakeHierarchy(go);
                }
            }
            Broadcast("OnLevelWasLoaded", index);
        }

        internal static void ResetAll()
        {
            foreach (var go in sceneObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parentField == null) DestroyGameObject(go, false);
            }
            foreach (var b in behaviours) if (!b.destroyed) b.DestroyInternal();
            sceneObjects.Clear();
            behaviours.Clear();
            ticked.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            scenes.Clear();
            pendingLevel = null;
            loadedLevelName = "";
            loadedLevel = -1;
            constructingOwner = null;
            templateDepth = 0;
            awakeSuspended = 0;
            inFrame = false;
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>Host API: configures the stand-in engine and drives its frames. Game code never uses it.</summary>
    public static class Player
    {
        /// <summary>Sets the paths and the screen size (Resources root, Application.streamingAssetsPath and persistentDataPath).</summary>
        public static void Configure(string resourcesRoot, string streamingAssetsPath, string persistentDataPath, int screenWidth, int screenHeight)
        {
            Settings.resourcesRoot = resourcesRoot;
            Settings.streamingAssetsPath = streamingAssetsPath;
            Settings.persistentDataPath = persistentDataPath;
            Settings.screenWidth = screenWidth;
            Settings.screenHeight = screenHeight;
            Screen.ResetTo(screenWidth, screenHeight);
        }

        /// <summary>Adds a scene to the scene table; its index is the order of adding. build creates its objects.</summary>
        public static void AddScene(string name, Action build)
        {
            if (Engine.SceneIndex(name) >= 0) throw new ArgumentException("Scene already added: " + name);
            Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>As Application.LoadLevel; outside a frame the load happens at once.</summary>
        public static void LoadScene(string name) { Engine.LoadLevel(name); }

        /// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale for Time.deltaTime).</summary>
        public static void Step(float deltaTime) { Engine.Step(deltaTime); }

        /// <summary>The touches Input reports during the next frame; cleared after it.</summary>
        public static void SetTouches(params Touch[] touches) { Input.SetNextTouches(touches); }

        public static void Quit() { Engine.Broadcast("OnApplicationQuit"); }

        /// <summary>True after Application.Quit was called by the game.</summary>
        public static bool QuitRequested { get { return Application.quitRequested; } }

        /// <summary>Live root objects of the scene (including DontDestroyOnLoad ones, active or not), in creation order.</summary>
        public static GameObject[] RootObjects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (var go in Engine.sceneObjects)
                {
                    if (!go.destroyed && go.transform.parentField == null) list.Add(go);
                }
                return list.ToArray();
            }
        }

        /// <summary>Destroys every object without messages and clears all static engine state (scene table, time,
        /// input, log callback, ads hook); paths and screen size go back to the last Configure values.</summary>
        public static void Reset()
        {
            Engine.ResetAll();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Screen.ResetTo(Settings.screenWidth, Settings.screenHeight);
            QualitySettings.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
            Resources.Reset();
            JavaHandles.Clear();
        }
    }

    internal static class Settings
    {
        internal static string resourcesRoot = "Resources";
        internal static string streamingAssetsPath = "StreamingAssets";
        internal static string persistentDataPath = "PersistentData";
        internal static int screenWidth = 1024;
        internal static int screenHeight = 768;
    }
}
