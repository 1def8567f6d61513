// The host: does the engine's part for the game. It configures the UnityEngine stand-in, builds the scene
// table (SceneTable), loads scene 0 and runs frames of 1/30 s driven by typed commands.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    internal static class Program
    {
        /// <summary>
        /// Every frame advances game time by this amount, and each synthetic touch reports it as
        /// its deltaTime.
        /// </summary>
        private const float Step = 1f / 30f;
        /// <summary>
        /// At 1/30 s per frame this settling time is 300 frames, all run before the first command
        /// is read.
        /// </summary>
        private const float SettleSeconds = 10f;
        /// <summary>
        /// Plain frames run after each click, tap or flick so that the game can react before the
        /// next command is read.
        /// </summary>
        private const int FramesAfterInput = 5;
        /// <summary>
        /// Every synthetic touch uses this finger id, so the Began, Moved and Ended phases of one
        /// gesture belong to one finger.
        /// </summary>
        private const int TouchId = 0;

        private const string Usage =
@"Runs the diner game on the engine stand-in, driven by typed commands.

Usage: dotnet run --project host -- [--data FOLDER]

  --data FOLDER   persistentDataPath (saves); else the environment variable DINER_DATA, else ~/.diner
  --help          this text

Loads scene 0 (Boot), then runs 10 s of game time (300 frames of 1/30 s) so the first scene settles, then
reads commands, one a line, from standard input (a file of commands may be piped in; lines starting
with # are comments). Each command is printed back after ""> "". Time only advances in click, tap, flick
and wait; the frames never run on their own.

  click NAME        touch the centre of the visible GUI control NAME (the topmost of that name; NAME#N is the
                    Nth in the order `ui` lists them) (Began one frame, Ended the next), then 5 more frames
  tap NAME          touch the screen point of the centre of the collider bounds (its own, else a child's) of
                    the active scene object NAME (a name, a path a/b/c, or NAME#N for the Nth of that
                    name), as click
  flick left|right  a touch beginning at the screen centre, moving 300 px to the side named over 3 frames, then 5 more
  wait SECONDS      run frames for that much game time
  ui                the visible GUI controls (names, types, screen rects, texts, sprites)
  objects           the active scene objects with their active children and component types (a TextMesh
                    with its text, e.g. the cash register's goal and earned money)
  quit              OnApplicationQuit, then exit (also at the end of the input, or when the game calls
                    Application.Quit)
";

        /// <summary>
        /// Returns 0 after --help or a normal end and 2 after an unknown argument. Player is
        /// configured, then the scenes are registered, then scene 0 is loaded and settled, and only
        /// then are commands read.
        /// </summary>
        private static int Main(string[] args)
        {
            // The environment variable is read before the arguments, so --data overrides it; with
            // several --data options the last one wins.
            string data = Environment.GetEnvironmentVariable("DINER_DATA");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--help" || args[i] == "-h") { Console.Write(Usage); return 0; }
                // A trailing --data with no folder after it falls through to the unknown-argument
                // branch and exits with 2.
                if (args[i] == "--data" && i + 1 < args.Length) { data = args[++i]; continue; }
                Console.Error.WriteLine("Unknown argument: " + args[i]);
                Console.Error.Write(Usage);
                return 2;
            }
            // Both an unset variable and an empty one fall back to ~/.diner under the user profile
            // folder.
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".diner");

            string root = AppContext.BaseDirectory;
            // GetFullPath makes a relative data folder absolute against the current directory; the
            // screen is set to 1024 by 768.
            Player.Configure(Path.Combine(root, "Resources"), Path.Combine(root, "StreamingAssets"), Path.GetFullPath(data), 1024, 768);
            SceneTable.AddAll();
            Player.LoadScene(SceneTable.Boot);
            Run(SettleSeconds);

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                // The echo comes before the # check, so comment lines are printed back as well.
                Console.WriteLine("> " + line);
                if (line.StartsWith("#")) continue;
                // Only the first space splits the line. For example, "wait   2.5" gives the
                // command "wait" and, after Trim, the argument "2.5".
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                // A quit command skips Execute but still reaches Player.Quit after the loop, just
                // as the end of the input does.
                if (command == "quit") break;
                // A failing command prints its exception and the loop goes on with the next line.
                try { Execute(command, arg); }
                catch (Exception e) { Console.WriteLine("Host: " + command + " failed: " + e); }
                // This check runs after every command, including failed ones, so a quit raised
                // inside a frame ends the session.
                if (Player.QuitRequested) { Console.WriteLine("The game called Application.Quit"); break; }
            }
            Player.Quit();
            return 0;
        }

        private static void Execute(string command, string arg)
        {
            switch (command)
            {
                case "click": Click(arg); break;
                case "tap": Tap(arg); break;
                case "flick": Flick(arg); break;
                case "wait":
                    float seconds;
                    // The invariant culture makes "0.5" parse the same under any locale. NaN and
                    // negative values fail the >= 0 test and get the usage message.
                    if (float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
                        Run(seconds);
                    else
                        Console.WriteLine("wait needs a number of seconds");
                    break;
                case "ui":
                    var gui = Gui();
                    Console.Write(gui == null ? "no UI Root with a dfGUIManager\n" : gui.DescribeVisibleTree());
                    break;
                case "objects": Console.Write(DescribeObjects()); break;
                default: Console.WriteLine("unknown command: " + command + " (see --help)"); break;
            }
        }

        /// <summary>Frames of 1/30 s until that much game time has passed (at least one frame for any positive time).</summary>
        private static void Run(float seconds)
        {
            // The small subtraction keeps float rounding from adding a frame when the time is a
            // whole number of frames. For example, 10 s gives 300 frames, 0.01 s gives
            // ceiling(0.2999) = 1 frame, and 0 s gives 0 frames.
            int frames = (int)Math.Ceiling(seconds / Step - 1e-4);
            for (int i = 0; i < frames; i++) Player.Step(Step);
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Player.Step(Step);
        }

        /// <summary>
        /// Returns null when no active object is named "UI Root", or when that object has no
        /// dfGUIManager.
        /// </summary>
        private static dfGUIManager Gui()
        {
            var root = GameObject.Find("UI Root");
            return root == null ? null : root.GetComponent<dfGUIManager>();
        }

        private static Touch MakeTouch(TouchPhase phase, Vector2 position, Vector2 delta)
        {
            // The raw position equals the position, and every touch counts as a single tap.
            return new Touch { fingerId = TouchId, phase = phase, position = position, rawPosition = position, deltaPosition = delta, deltaTime = Step, tapCount = 1 };
        }

        /// <summary>A Began touch one frame and an Ended touch the next at the same point, then a few frames.</summary>
        private static void TouchAt(Vector2 point)
        {
            // Began and Ended are sent on separate frames, so the input code sees a press and then
            // a release, not both at once.
            Player.SetTouches(MakeTouch(TouchPhase.Began, point, Vector2.zero));
            Player.Step(Step);
            Player.SetTouches(MakeTouch(TouchPhase.Ended, point, Vector2.zero));
            Player.Step(Step);
            Frames(FramesAfterInput);
        }

        /// <summary>
        /// Each warning is only printed: the touch is still sent to the control's centre, so the
        /// game's real response shows what happened.
        /// </summary>
        private static void Click(string name)
        {
            var gui = Gui();
            var control = gui == null ? null : FindControl(gui, name);
            if (control == null) { Console.WriteLine("no visible control " + name); return; }
            var point = gui.GetScreenCenter(control);
            var input = gui.GetComponent<dfInputManager>();
            if (input == null || !input.enabled) Console.WriteLine("(UI input is off)");
            // The hit test works in GUI coordinates, so the screen point is converted first.
            var hit = gui.HitTest(gui.ScreenToGui(point));
            if (hit == null) Console.WriteLine("(the touch hits no control)");
            else if (!Within(hit.transform, control.transform)) Console.WriteLine("(the touch hits " + hit.name + ")");
            TouchAt(point);
        }

        /// <summary>"NAME#N" is the Nth visible control of that name, in the order `ui` lists them; else the topmost.</summary>
        private static dfControl FindControl(dfGUIManager gui, string name)
        {
            // Only the last # splits the name. If the text after it is not an integer, the whole
            // string, # included, is looked up as a plain name.
            int hash = name.LastIndexOf('#');
            int index;
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out index)) return gui.FindVisibleControl(name);
            name = name.Substring(0, hash);
            // The top-level controls are walked in order, depth first, with one counter shared
            // across the whole walk.
            foreach (var control in gui.Controls)
            {
                var found = NthVisible(control, name, ref index);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// A hidden or inactive control cuts off its whole subtree. The ref counter drops at each
        /// match anywhere in the walk, and the match that brings it to 0 is returned.
        /// </summary>
        private static dfControl NthVisible(dfControl control, string name, ref int index)
        {
            if (!control.IsVisible || !control.gameObject.activeInHierarchy) return null;
            // With "okButton#2", the first match lowers 2 to 1 and the second lowers it to 0 and
            // is returned. An index of 0 or less never reaches 0, so null is returned.
            if (control.name == name && --index == 0) return control;
            foreach (var child in control.Controls)
            {
                var found = NthVisible(child, name, ref index);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// True when t is the ancestor itself or any descendant of it.
        /// </summary>
        private static bool Within(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent) if (t == ancestor) return true;
            return false;
        }

        private static void Tap(string name)
        {
            var go = FindObject(name);
            if (go == null) { Console.WriteLine("no active object " + name); return; }
            // The object's own collider wins over its children's. GetComponentInChildren returns
            // the first one it finds.
            var collider = go.GetComponent<Collider>();
            if (collider == null) collider = go.GetComponentInChildren<Collider>();
            if (collider == null) { Console.WriteLine("no collider on " + name); return; }
            var camera = Camera.main;
            if (camera == null) { Console.WriteLine("no main camera"); return; }
            // WorldToScreenPoint gives z as the depth in front of the camera, so a z of 0 or less
            // means the point is behind the camera.
            Vector3 p = camera.WorldToScreenPoint(collider.bounds.center);
            if (p.z <= 0f || p.x < 0f || p.y < 0f || p.x > Screen.width || p.y > Screen.height)
                Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} is off screen at {1:0},{2:0} (depth {3:0.##})", name, p.x, p.y, p.z));
            // An off-screen point is only reported; the touch is still sent there.
            TouchAt(new Vector2(p.x, p.y));
        }

        /// <summary>"NAME#N" is the Nth active object of that name, in the order `objects` lists them; else GameObject.Find.</summary>
        private static GameObject FindObject(string name)
        {
            int hash = name.LastIndexOf('#');
            int index;
            // Without a numeric suffix, GameObject.Find is used, which also accepts paths such as
            // a/b/c.
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out index)) return GameObject.Find(name);
            name = name.Substring(0, hash);
            foreach (var root in Player.RootObjects)
                if (root.activeSelf)
                    foreach (var t in root.GetComponentsInChildren<Transform>())
                        if (t.name == name && --index == 0) return t.gameObject;
            return null;
        }

        /// <summary>Began at the screen centre, Moved and Ended 150 px apart (300 px in all) to the side named.</summary>
        private static void Flick(string direction)
        {
            // Any word other than left or right gives a sign of 0 and the usage message.
            float sign = direction == "right" ? 1f : direction == "left" ? -1f : 0f;
            if (sign == 0f) { Console.WriteLine("flick left or flick right"); return; }
            var centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            // Two steps of 150 px make 300 px in all. On a 1024-wide screen, a right flick starts
            // at x 512 and ends at 812.
            var step = new Vector2(150f * sign, 0f);
            Player.SetTouches(MakeTouch(TouchPhase.Began, centre, Vector2.zero));
            Player.Step(Step);
            // deltaPosition holds only this frame's movement, not the distance from the start.
            Player.SetTouches(MakeTouch(TouchPhase.Moved, centre + step, step));
            Player.Step(Step);
            Player.SetTouches(MakeTouch(TouchPhase.Ended, centre + step * 2f, step));
            Player.Step(Step);
            Frames(FramesAfterInput);
        }

        private static string DescribeObjects()
        {
            var sb = new StringBuilder();
            foreach (var go in Player.RootObjects)
                if (go.activeSelf) Describe(go, 0, sb);
            return sb.ToString();
        }

        private static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            // Each level of depth indents the line by two spaces.
            sb.Append(' ', depth * 2).Append(go.name).Append(" [");
            var components = go.GetComponents<Component>();
            for (int i = 0; i < components.Length; i++)
            {
                // Every object has a Transform, so it is left out of the list.
                if (components[i] is Transform) continue;
                // The last character is '[' only right after the opening bracket. A name or a
                // closing quote never ends in '[', so every component except the first gets a
                // comma before it.
                if (sb[sb.Length - 1] != '[') sb.Append(", ");
                sb.Append(components[i].GetType().Name);
                var textMesh = components[i] as TextMesh;
                if (textMesh != null) sb.Append(" \"").Append(textMesh.text).Append('"');
            }
            sb.Append(']').AppendLine();
            // Enumerating the transform yields its direct children. Inactive children are skipped
            // together with their subtrees.
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, sb);
        }
    }
}
