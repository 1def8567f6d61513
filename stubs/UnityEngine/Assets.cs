// Stand-in for UnityEngine (Unity engine): assets and their loading: Resources, WWW, AssetBundle, TextAsset, Texture,
// Texture2D, AudioClip, Material, Shader, Font. Files are read from the folders given to UnityEngine.StandIn.Player.
//
// ---- Resources ----
// Resources.Load("A/B") reads the first existing file <resources root>/A/B.<ext>, ext tried in this order:
//   .prefab (GameObject template, format below), .xml .txt .properties .json .bytes (TextAsset: text and bytes),
//   .png .jpg (Texture2D: blank; width/height read from a PNG header, else 0), .wav .ogg .mp3 (AudioClip: blank,
//   length 0), .mat (Material: "key=value" lines, see Material below), .anim (AnimationClip: "key=value" lines).
// A path given with its extension is read as is. Loaded assets are cached per path (the same object comes back)
// until Resources.UnloadAsset.
//
// ---- Object lines (prefabs and GameObject assets in bundles) ----
// One object per line:   <path>: <Component>, <Component>(<member>=<value>; <member>=<value>), ...
//   <path> is "." for the template root, else a '/'-separated path below it ("Body/Head"); missing parents are made.
//   Each listed component is added (Transform is never added twice: "Transform(...)" sets the existing one;
//   "GameObject(tag=..; layer=..; active=false)" sets the object itself). A path may appear on several lines.
//   Component names: UnityEngine types by simple name ("BoxCollider"), other types by full name
//   ("Game.Gfx.FlameAnimationController", "dfAtlas"), looked up in every loaded assembly.
//   Members are public or private fields or settable properties. Values: numbers, true/false, enum names, strings
//   (the rest of the text up to ';' or ')', trimmed; no escapes), vectors "x,y" / "x,y,z" / "x,y,z,w", Color "r,g,b,a"
//   (0..1), Color32 "r,g,b,a" (0..255), Rect "x,y,w,h", Quaternion "x,y,z" (euler degrees) or "x,y,z,w",
//   "@Name" for another asset of the same bundle (or a Resources path from a prefab), and comma lists of
//   these for array members. On Animation, "clips=@A,@B" adds those clips under their names.
//   Blank lines and lines starting with '#' are skipped.
//   Example:  .: BoxCollider(center=0,0.5,0; size=1,1,1), Game.Gfx.FlameAnimationController
//             Body/Beak: MeshRenderer(material=@BeakMaterial)
// Templates are inactive holders in no scene: loading runs no Awake; Object.Instantiate makes live copies.
//
// ---- Bundles ----
// A bundle file (any extension, e.g. <streaming assets>/Assets/Bundles/Prefabs/Props/Present.unity3d) holds
// assets, each starting with a header line "[<AssetName> <Kind>]", Kind one of GameObject, Texture2D, AnimationClip,
// TextAsset, Material, AudioClip. The first asset is mainAsset. After the header:
//   GameObject:    object lines as above (the root "." is the asset).
//   TextAsset:     its text, every line verbatim up to the next header (trailing blank lines dropped).
//   AnimationClip: "length=<seconds>", "wrapMode=<WrapMode>", "event=<time>:<FunctionName>:<stringParameter>:<intParameter>"
//                  (stringParameter may be empty; intParameter optional; an optional 5th part is floatParameter).
//   Material:      "shader=<shader name>", "renderQueue=<int>", "mainTexture=@<Texture asset>".
//   Texture2D:     "width=<int>", "height=<int>".
//   AudioClip:     "length=<seconds>".
// Lines before the first header, blank lines and '#' lines are skipped (except inside a TextAsset).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Builds assets from plain files. Resources.Load finds a file under the Resources root,
    /// AssetLoader turns it into a TextAsset, Texture2D, AudioClip, Material, AnimationClip or
    /// GameObject template, and Resources caches the result by path. WWW reads a local file from
    /// the frame after it is made and gives the file's lines to AssetLoader.LoadBundle. LoadBundle
    /// builds every asset of the bundle first and only then runs the queued '@' references, so an
    /// asset may refer to one listed after it.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data) { this.data = data ?? new byte[0]; }

        internal TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        public byte[] bytes { get { return (byte[])data.Clone(); } }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            // Only the size is kept; no pixel data is made, unlike Unity's Texture2D.
            this.width = width;
            this.height = height;
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        /// <summary>Length in seconds: 0 for blank clips unless a bundle gives one.</summary>
        public float length { get; internal set; }
    }

    public sealed class Font : Object
    {
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        private Shader(string name) { this.name = name; }

        /// <summary>One Shader object per name, made on first use.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // Any name yields a shader here, even one no shader has; Unity's Shader.Find returns
            // null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out s) || IsNull(s)) shaders[name] = s = new Shader(name);
            return s;
        }
    }

    /// <summary>Material state: shader, render queue, named colours/floats/textures/scales/offsets.</summary>
    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        private int renderQueueField = -1;

        internal Material() { shader = Shader.Find("Diffuse"); name = ""; }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            CopyFrom(source);
            name = source.name;
        }

        public Shader shader { get; set; }

        public int renderQueue { get { return renderQueueField; } set { renderQueueField = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
        public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
        public void SetTextureScale(string propertyName, Vector2 value) { scales[propertyName] = value; }
        public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
        public void SetTextureOffset(string propertyName, Vector2 value) { offsets[propertyName] = value; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }

        private void CopyFrom(Material source)
        {
            shader = source.shader;
            renderQueueField = source.renderQueueField;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            scales = new Dictionary<string, Vector2>(source.scales);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        internal override Object CloneObject()
        {
            var copy = (Material)base.CloneObject();
            copy.CopyFrom(this);
            return copy;
        }
    }

    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        private static readonly string[] Extensions =
            { ".prefab", ".xml", ".txt", ".properties", ".json", ".bytes", ".png", ".jpg", ".wav", ".ogg", ".mp3", ".mat", ".anim" };

        /// <summary>The asset at that path under the Resources root, or null.</summary>
        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Object cached;
            if (cache.TryGetValue(path, out cached) && !IsNull(cached)) return cached;
            string file = FindFile(path);
            if (file == null) return null;
            var asset = AssetLoader.LoadFile(file, Path.GetFileNameWithoutExtension(path));
            if (asset != null) cache[path] = asset;
            return asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only the file found first in the Extensions order is tried. With both A/B.prefab and
            // A/B.png present, Load("A/B", typeof(Texture2D)) gives null here, while Unity picks
            // the asset of the asked type.
            var o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        private static bool IsNull(Object o) { return Object.IsNull(o); }

        private static string FindFile(string path)
        {
            string root = Settings.resourcesRoot;
            string basePath = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
            foreach (var ext in Extensions)
            {
                if (File.Exists(basePath + ext)) return basePath + ext;
            }
            return Path.HasExtension(basePath) && File.Exists(basePath) ? basePath : null;
        }

        /// <summary>Forgets the cached asset, so the next Load reads it again. GameObjects and components are refused, as in Unity.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject || assetToUnload is Component || assetToUnload is AssetBundle)
            {
                Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
                return;
            }
            foreach (var key in new List<string>(cache.Keys))
            {
                if (ReferenceEquals(cache[key], assetToUnload)) cache.Remove(key);
            }
        }

        /// <summary>Nothing is held that could be freed; the operation is done from the next frame.</summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { cache.Clear(); }
    }

    public sealed class AssetBundle : Object
    {
        private readonly List<Object> assets;
        private bool unloaded;

        internal AssetBundle(List<Object> assets) { this.assets = assets; }

        public Object mainAsset { get { return unloaded || assets.Count == 0 ? null : assets[0]; } }

        public bool Contains(string name) { return !unloaded && Find(name) != null; }

        public Object Load(string name) { return unloaded ? null : Find(name); }

        public Object Load(string name, Type type)
        {
            var o = Load(name);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

        private Object Find(string name)
        {
            foreach (var a in assets) if (a.name == name) return a;
            foreach (var a in assets) if (string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase)) return a;
            return null;
        }

        /// <summary>Frees the bundle; with true the assets loaded from it are destroyed too (live instances stay).</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects)
            {
                foreach (var a in assets) Engine.DestroyNow(a);
            }
        }
    }

    /// <summary>Reads a local file ("file://" URL or plain path); done from the frame after it was made.</summary>
    public sealed class WWW : IDisposable
    {
        private readonly int doneFrame;
        private bool read;
        private byte[] data;
        private string errorText;
        private AssetBundle bundle;
        private string localPath;

        public WWW(string url)
        {
            this.url = url;
            doneFrame = Time.frameCount + 1;
        }

        public string url { get; private set; }

        public bool isDone { get { return Time.frameCount >= doneFrame; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public string error { get { Read(); return errorText; } }

        public byte[] bytes { get { Read(); return data; } }

        public string text
        {
            get
            {
                Read();
                return data == null ? "" : new TextAsset(data).text;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                Read();
                if (data == null) return null;
                if (bundle == null) bundle = AssetLoader.LoadBundle(File.ReadAllLines(localPath), Path.GetFileName(localPath));
                return bundle;
            }
        }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

        public void Dispose() { }

        private void Read()
        {
            if (read || !isDone) return;
            read = true;
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) localPath = new Uri(url).LocalPath;
                else if (url.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                {
                    // A web URL fails at once with this error instead of being fetched as Unity
                    // does; any other URL that is not a file URL is read as a local path.
                    errorText = "No network in the stand-in: " + url;
                    return;
                }
                else localPath = url;
                data = File.ReadAllBytes(localPath);
            }
            catch (Exception e)
            {
                errorText = "Couldn't read " + url + ": " + e.Message;
                data = null;
            }
        }
    }

    /// <summary>Parses the text formats described at the top of this file.</summary>
    internal static class AssetLoader
    {
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        public static Object LoadFile(string file, string assetName)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            switch (ext)
            {
                case ".prefab":
                    asset = BuildGameObject(assetName, File.ReadAllLines(file), null);
                    break;
                case ".png":
                case ".jpg":
                    asset = ReadTexture(file);
                    break;
                case ".wav":
                case ".ogg":
                case ".mp3":
                    asset = new AudioClip();
                    break;
                case ".mat":
                    asset = BuildMaterial(File.ReadAllLines(file), null);
                    break;
                case ".anim":
                    asset = BuildClip(File.ReadAllLines(file));
                    break;
                default:
                    asset = new TextAsset(File.ReadAllBytes(file));
                    break;
            }
            asset.name = assetName;
            return asset;
        }

        private static Texture2D ReadTexture(string file)
        {
            int w = 0, h = 0;
            var head = new byte[24];
            using (var s = File.OpenRead(file))
            {
                int n = s.Read(head, 0, head.Length);
                if (n == 24 && head[0] == 0x89 && head[1] == (byte)'P' && head[2] == (byte)'N' && head[3] == (byte)'G')
                {
                    w = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
                    h = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
                }
            }
            return new Texture2D(w, h);
        }

        public static AssetBundle LoadBundle(string[] lines, string bundleName)
        {
            var assets = new List<Object>();
            var pending = new List<Action>();
            string name = null, kind = null;
            var body = new List<string>();
            Action flush = () =>
            {
                if (name == null) return;
                assets.Add(BuildBundleAsset(name, kind, body.ToArray(), assets, pending));
            };
            foreach (var raw in lines)
            {
                string line = raw.TrimEnd('\r');
                string t = line.Trim();
                if (IsHeader(t))
                {
                    flush();
                    string inner = t.Substring(1, t.Length - 2).Trim();
                    int sp = inner.LastIndexOf(' ');
                    name = inner.Substring(0, sp).Trim();
                    kind = inner.Substring(sp + 1).Trim();
                    body.Clear();
                    continue;
                }
                if (name != null) body.Add(line);
            }
            flush();
            foreach (var p in pending) p();
            var bundle = new AssetBundle(assets);
            bundle.name = bundleName;
            return bundle;
        }

        private static readonly string[] Kinds = { "GameObject", "Texture2D", "AnimationClip", "TextAsset", "Material", "AudioClip" };

        private static bool IsHeader(string t)
        {
            if (!t.StartsWith("[") || !t.EndsWith("]")) return false;
            string inner = t.Substring(1, t.Length - 2).Trim();
            int sp = inner.LastIndexOf(' ');
            return sp > 0 && Array.IndexOf(Kinds, inner.Substring(sp + 1)) >= 0;
        }

        private static Object BuildBundleAsset(string name, string kind, string[] body, List<Object> assets, List<Action> pending)
        {
            Func<string, Object> resolve = n =>
            {
                foreach (var a in assets) if (a.name == n) return a;
                return null;
            };
            Object asset;
            switch (kind)
            {
                case "GameObject":
                    asset = BuildGameObject(name, body, resolve, pending);
                    break;
                case "TextAsset":
                    int end = body.Length;
                    while (end > 0 && body[end - 1].Trim().Length == 0) end--;
                    asset = new TextAsset(string.Join("\n", body, 0, end));
                    break;
                case "AnimationClip":
                    asset = BuildClip(body);
                    break;
                case "Material":
                    asset = BuildMaterial(body, resolve, pending);
                    break;
                case "Texture2D":
                    var kv = KeyValues(body);
                    asset = new Texture2D(kv.ContainsKey("width") ? int.Parse(kv["width"]) : 0, kv.ContainsKey("height") ? int.Parse(kv["height"]) : 0);
                    break;
                case "AudioClip":
                    var akv = KeyValues(body);
                    asset = new AudioClip { length = akv.ContainsKey("length") ? ParseFloat(akv["length"]) : 0f };
                    break;
                default:
                    throw new FormatException("Unknown asset kind '" + kind + "' for asset " + name);
            }
            asset.name = name;
            return asset;
        }

        private static Dictionary<string, string> KeyValues(IEnumerable<string> lines)
        {
            var d = new Dictionary<string, string>();
            foreach (var raw in lines)
            {
                string t = raw.Trim();
                if (t.Length == 0 || t.StartsWith("#")) continue;
                int eq = t.IndexOf('=');
                if (eq > 0) d[t.Substring(0, eq).Trim()] = t.Substring(eq + 1).Trim();
            }
            return d;
        }

        private static AnimationClip BuildClip(IEnumerable<string> lines)
        {
            var clip = new AnimationClip();
            foreach (var raw in lines)
            {
                string t = raw.Trim();
                if (t.Length == 0 || t.StartsWith("#")) continue;
                int eq = t.IndexOf('=');
                if (eq <= 0) throw new FormatException("Bad animation clip line: " + t);
                string key = t.Substring(0, eq).Trim(), value = t.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "length": clip.length = ParseFloat(value); break;
                    case "frameRate": clip.frameRate = ParseFloat(value); break;
                    case "wrapMode": clip.wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), value); break;
                    case "event":
                        var parts = value.Split(':');
                        var e = new AnimationEvent { time = ParseFloat(parts[0]), functionName = parts.Length > 1 ? parts[1] : "" };
                        if (parts.Length > 2) e.stringParameter = parts[2];
                        if (parts.Length > 3 && parts[3].Length > 0) e.intParameter = int.Parse(parts[3], CultureInfo.InvariantCulture);
                        if (parts.Length > 4 && parts[4].Length > 0) e.floatParameter = ParseFloat(parts[4]);
                        clip.AddEvent(e);
                        break;
                    default: throw new FormatException("Unknown animation clip key: " + key);
                }
            }
            return clip;
        }

        private static Material BuildMaterial(IEnumerable<string> lines, Func<string, Object> resolve, List<Action> pending = null)
        {
            var m = new Material();
            foreach (var kv in KeyValues(lines))
            {
                switch (kv.Key)
                {
                    case "shader": m.shader = Shader.Find(kv.Value); break;
                    case "renderQueue": m.renderQueue = int.Parse(kv.Value, CultureInfo.InvariantCulture); break;
                    case "mainTexture":
                        string texName = kv.Value;
                        Action set = () => m.mainTexture = ResolveRef(texName, resolve) as Texture;
                        if (pending != null) pending.Add(set); else set();
                        break;
                    default: throw new FormatException("Unknown material key: " + kv.Key);
                }
            }
            return m;
        }

        // ---- object lines ----

        public static GameObject BuildGameObject(string name, IEnumerable<string> lines, Func<string, Object> resolve, List<Action> pending = null)
        {
            Engine.templateDepth++;
            try
            {
                var root = new GameObject(name);
                var deferred = pending ?? new List<Action>();
                foreach (var raw in lines)
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    int colon = line.IndexOf(':');
                    if (colon < 0) throw new FormatException("Object line without ':' in " + name + ": " + line);
                    string path = line.Substring(0, colon).Trim();
                    var go = path == "." ? root : GetOrMake(root, path);
                    foreach (var spec in SplitTop(line.Substring(colon + 1), ','))
                    {
                        if (spec.Trim().Length > 0) AddComponentSpec(go, spec.Trim(), resolve, deferred);
                    }
                }
                if (pending == null) foreach (var a in deferred) a();
                return root;
            }
            finally
            {
                Engine.templateDepth--;
            }
        }

        private static GameObject GetOrMake(GameObject root, string path)
        {
            var t = root.transform;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0 || part == ".") continue;
                var next = t.Find(part);
                if (next == null)
                {
                    var go = new GameObject(part);
                    go.transform.AttachLocal(t);
                    next = go.transform;
                }
                t = next;
            }
            return t.gameObject;
        }

        private static List<string> SplitTop(string s, char sep)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == sep && depth == 0)
                {
                    parts.Add(s.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        private static void AddComponentSpec(GameObject go, string spec, Func<string, Object> resolve, List<Action> deferred)
        {
            string typeName = spec, args = null;
            int open = spec.IndexOf('(');
            if (open >= 0)
            {
                int close = spec.LastIndexOf(')');
                if (close < open) throw new FormatException("Unclosed '(' in component spec: " + spec);
                typeName = spec.Substring(0, open).Trim();
                args = spec.Substring(open + 1, close - open - 1);
            }
            object target;
            if (typeName == "GameObject") target = go;
            else
            {
                var type = ResolveType(typeName);
                target = type == typeof(Transform) ? go.transform : go.AddComponent(type);
            }
            if (args == null) return;
            foreach (var assignment in args.Split(';'))
            {
                string a = assignment.Trim();
                if (a.Length == 0) continue;
                int eq = a.IndexOf('=');
                if (eq <= 0) throw new FormatException("Bad assignment '" + a + "' in " + spec);
                string member = a.Substring(0, eq).Trim(), value = a.Substring(eq + 1).Trim();
                Assign(target, member, value, resolve, deferred);
            }
        }

        internal static Type ResolveType(string name)
        {
            Type t;
            if (typeCache.TryGetValue(name, out t)) return t;
            t = typeof(Object).Assembly.GetType("UnityEngine." + name);
            if (t == null)
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = asm.GetType(name);
                    if (t != null) break;
                }
            }
            if (t == null || !typeof(Component).IsAssignableFrom(t)) throw new TypeLoadException("No component type named '" + name + "'");
            typeCache[name] = t;
            return t;
        }

        private static void Assign(object target, string member, string value, Func<string, Object> resolve, List<Action> deferred)
        {
            var go = target as GameObject;
            if (go != null)
            {
                switch (member)
                {
                    case "tag": go.tag = value; return;
                    case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); return;
                    case "active": go.activeSelfField = bool.Parse(value); return;
                    case "name": go.name = value; return;
                    default: throw new FormatException("Unknown GameObject member: " + member);
                }
            }
            var anim = target as Animation;
            if (anim != null && member == "clips")
            {
                deferred.Add(() =>
                {
                    foreach (var n in value.Split(','))
                    {
                        var clip = ResolveRef(n.Trim(), resolve) as AnimationClip;
                        if (clip == null) throw new FormatException("No AnimationClip '" + n.Trim() + "'");
                        anim.AddClip(clip, clip.name);
                    }
                });
                return;
            }
            Type memberType;
            Action<object> set = FindSetter(target, member, out memberType);
            if (set == null) throw new MissingMemberException(target.GetType().FullName, member);
            if (value.StartsWith("@") || memberType.IsArray && typeof(Object).IsAssignableFrom(memberType.GetElementType()))
            {
                deferred.Add(() => set(ParseValue(value, memberType, resolve)));
            }
            else set(ParseValue(value, memberType, resolve));
        }

        private static Action<object> FindSetter(object target, string member, out Type memberType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var p = t.GetProperty(member, flags);
                if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
                {
                    memberType = p.PropertyType;
                    return v => p.SetValue(target, v, null);
                }
                var f = t.GetField(member, flags);
                if (f != null)
                {
                    memberType = f.FieldType;
                    return v => f.SetValue(target, v);
                }
            }
            memberType = null;
            return null;
        }

        private static Object ResolveRef(string value, Func<string, Object> resolve)
        {
            string n = value.StartsWith("@") ? value.Substring(1) : value;
            var o = resolve != null ? resolve(n) : null;
            return o ?? Resources.Load(n);
        }

        private static float ParseFloat(string s) { return float.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture); }

        private static float[] Floats(string s)
        {
            var parts = s.Split(',');
            var r = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++) r[i] = ParseFloat(parts[i]);
            return r;
        }

        internal static object ParseValue(string value, Type type, Func<string, Object> resolve)
        {
            if (type == typeof(string)) return value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = ResolveRef(value, resolve);
                if (o != null && !type.IsInstanceOfType(o))
                {
                    var go = o as GameObject;
                    if (go != null && typeof(Component).IsAssignableFrom(type)) o = go.GetComponent(type);
                    else throw new FormatException("Asset '" + value + "' is not a " + type.Name);
                }
                return o;
            }
            if (type.IsArray)
            {
                var et = type.GetElementType();
                var parts = value.Length == 0 ? new string[0] : value.Split(',');
                var arr = Array.CreateInstance(et, parts.Length);
                for (int i = 0; i < parts.Length; i++) arr.SetValue(ParseValue(parts[i].Trim(), et, resolve), i);
                return arr;
            }
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(float)) return ParseFloat(value);
            if (type == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(byte)) return byte.Parse(value, CultureInfo.InvariantCulture);
            var f = Floats(value);
            if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            if (type == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
            if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            if (type == typeof(Color32)) return new Color32((byte)f[0], (byte)f[1], (byte)f[2], f.Length > 3 ? (byte)f[3] : (byte)255);
            if (type == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);
            if (type == typeof(Quaternion)) return f.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
            throw new FormatException("Cannot parse '" + value + "' as " + type.Name);
        }
    }
}
