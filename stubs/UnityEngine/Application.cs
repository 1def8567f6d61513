// Stand-in for UnityEngine (Unity engine): Application, Time, Screen, Debug, LogType, Input, SystemInfo, QualitySettings,
// Handheld. Paths and screen come from UnityEngine.StandIn.Player.Configure; time and touches from the host's frames.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's globals for paths, time, screen, logging, touches and quality settings; the
    /// host advances Time and Input through their BeginFrame and EndFrame methods, log lines reach
    /// the one registered callback through CallLogCallback, and each Reset method returns its
    /// class's static state to its start values.
    /// </summary>
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static LogCallback logCallback;
        private static int targetFrameRateField = -1;
        internal static bool quitRequested;

        /// <summary>The configured folder; made if missing, as Unity guarantees it exists.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (!string.IsNullOrEmpty(Settings.persistentDataPath)) System.IO.Directory.CreateDirectory(Settings.persistentDataPath);
                return Settings.persistentDataPath;
            }
        }
        public static string streamingAssetsPath { get { return Settings.streamingAssetsPath; } }

        /// <summary>The game runs as its Android build.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static int targetFrameRate { get { return targetFrameRateField; } set { targetFrameRateField = value; } }

        public static string loadedLevelName { get { return Engine.loadedLevelName; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }

        /// <summary>Loads a scene of the Player.AddScene table: at the end of the current frame, or at once outside a frame.</summary>
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }

        /// <summary>
        /// Only logs the URL; Unity opens it in the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        /// <summary>
        /// Only sets quitRequested; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        private static bool inCallback;

        internal static void CallLogCallback(string message, string stackTrace, LogType type)
        {
            var cb = logCallback;
            if (cb == null || inCallback) return;
            inCallback = true;
            try { cb(message, stackTrace, type); }
            finally { inCallback = false; }
        }

        internal static void Reset()
        {
            logCallback = null;
            targetFrameRateField = -1;
            quitRequested = false;
            inCallback = false;
        }
    }

    public static class Time
    {
        private static float timeScaleField = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return timeScaleField; }
            set { timeScaleField = Math.Max(0f, value); }
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScaleField;
            time += deltaTime;
            unscaledTime += step;
            // This advances by the host's step like the other clocks, so it follows frames rather
            // than wall-clock time as in Unity.
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            timeScaleField = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        static Screen() { ResetTo(Settings.screenWidth, Settings.screenHeight); }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetTo(int w, int h)
        {
            width = w;
            height = h;
            fullScreen = true;
        }
    }

    public sealed class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message == null ? "Null" : message.ToString(), ""); }

        public static void LogWarning(object message) { Write(LogType.Warning, message == null ? "Null" : message.ToString(), "Warning: "); }

        public static void LogError(object message) { Write(LogType.Error, message == null ? "Null" : message.ToString(), "Error: "); }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
            Application.CallLogCallback(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        private static void Write(LogType type, string text, string prefix)
        {
            Console.Out.WriteLine(prefix + text);
            Application.CallLogCallback(text, type == LogType.Error ? Environment.StackTrace : "", type);
        }
    }

    public sealed class Input
    {
        private static Touch[] current = new Touch[0];
        private static Touch[] next;

        public static bool multiTouchEnabled { get; set; }

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }

        static Input() { multiTouchEnabled = true; }

        internal static void SetNextTouches(Touch[] touches) { next = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }

        /// <summary>The touches set for the coming frame become current when it begins.</summary>
        internal static void BeginFrame()
        {
            current = next ?? new Touch[0];
            next = null;
        }

        internal static void EndFrame() { current = new Touch[0]; }

        internal static void Reset()
        {
            current = new Touch[0];
            next = null;
            multiTouchEnabled = true;
        }
    }

    public sealed class SystemInfo
    {
        /// <summary>The machine's own OS description.</summary>
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public sealed class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static BlendWeights blendWeights { get; set; }

        static QualitySettings() { Reset(); }

        internal static void Reset()
        {
            antiAliasing = 0;
            blendWeights = BlendWeights.FourBones;
        }
    }

    public sealed class Handheld
    {
        /// <summary>No indicator is drawn.</summary>
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
