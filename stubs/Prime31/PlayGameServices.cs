// Stand-in for Prime31 Play Game Services: a phone signed out of Google Play Games. Sign-in attempts fail;
// leaderboards, achievements, scores and sharing only log. A test may sign in (PlayGameServices.TestSignIn);
// signed in, snapshots are kept in memory. Answers arrive through GPGManager's static events on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public enum GPGSnapshotConflictPolicy { LAST_KNOWN_GOOD }

    public class GPGSnapshotMetadata
    {
        public string name;
    }

    public class GPGSnapshot
    {
        public GPGSnapshotMetadata metadata;
        public byte[] snapshotData;
    }

    public class GPGManager : AbstractManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        public static event Action<string> finishedSharingEvent;
        public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;
        public static event Action<string> loadSnapshotFailedEvent;

        private static GPGManager instance;

        internal static void Answer(Action answer) { Get(ref instance).Post(answer); }

        internal static void RaiseAuthenticationSucceeded(string userId) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(userId); }
        internal static void RaiseAuthenticationFailed(string message) { if (authenticationFailedEvent != null) authenticationFailedEvent(message); }
        internal static void RaiseLoadSnapshotSucceeded(GPGSnapshot s) { if (loadSnapshotSucceededEvent != null) loadSnapshotSucceededEvent(s); }
        internal static void RaiseLoadSnapshotFailed(string message) { if (loadSnapshotFailedEvent != null) loadSnapshotFailedEvent(message); }
    }

    public class PlayGameServices
    {
        private const string TestUserId = "test-player";
        private static bool debugLog;
        private static bool signedIn;
        private static readonly Dictionary<string, byte[]> snapshots = new Dictionary<string, byte[]>();

        public static void enableDebugLog(bool shouldEnable) { debugLog = shouldEnable; }

        public static bool isSignedIn() { return signedIn; }

        public static void authenticate() { Log("authenticate"); AnswerSignIn(); }

        public static void attemptSilentAuthentication() { Log("attemptSilentAuthentication"); AnswerSignIn(); }

        /// <summary>The answer reflects the state at the time of the attempt.</summary>
        private static void AnswerSignIn()
        {
            if (signedIn) GPGManager.Answer(delegate { GPGManager.RaiseAuthenticationSucceeded(TestUserId); });
            else GPGManager.Answer(delegate { GPGManager.RaiseAuthenticationFailed("Sign-in failed: no Google Play Games account on this device"); });
        }

        public static void showLeaderboards() { Log("showLeaderboards" + State()); }

        public static void showAchievements() { Log("showAchievements" + State()); }

        public static void submitScore(string leaderboardId, long score, string tag) { Log("submitScore(" + leaderboardId + ", " + score + ")" + State()); }

        public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { Log("unlockAchievement(" + achievementId + ")" + State()); }

        public static void showShareDialog(string prefillText, string urlToShare) { Log("showShareDialog(" + prefillText + ", " + urlToShare + ")" + State()); }

        /// <summary>Signed in, keeps the data under the name; signed out, does nothing.</summary>
        public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy conflictPolicy)
        {
            Log("saveSnapshot(" + snapshotName + ")" + State());
            if (!signedIn || data == null) return;
            // The description and conflict policy are ignored in this stub, unlike Google Play
            // Games saved games, which keep the description in the snapshot metadata and use the
            // policy to settle conflicting versions.
            if (createIfMissing || snapshots.ContainsKey(snapshotName)) snapshots[snapshotName] = (byte[])data.Clone();
        }

        public static void loadSnapshot(string snapshotName)
        {
            Log("loadSnapshot(" + snapshotName + ")" + State());
            byte[] data = null;
            string failure = !signedIn ? "Not signed in" : !snapshots.TryGetValue(snapshotName, out data) ? "No snapshot named " + snapshotName : null;
            if (failure != null) { GPGManager.Answer(delegate { GPGManager.RaiseLoadSnapshotFailed(failure); }); return; }
            var snapshot = new GPGSnapshot { metadata = new GPGSnapshotMetadata { name = snapshotName }, snapshotData = (byte[])data.Clone() };
            GPGManager.Answer(delegate { GPGManager.RaiseLoadSnapshotSucceeded(snapshot); });
        }

        /// <summary>Test hook: signs in now; authenticationSucceededEvent follows on the next frame.</summary>
        public static void TestSignIn()
        {
            signedIn = true;
            GPGManager.Answer(delegate { GPGManager.RaiseAuthenticationSucceeded(TestUserId); });
        }

        /// <summary>Test hook: signed out again, with no snapshots (as at process start).</summary>
        public static void TestReset()
        {
            signedIn = false;
            snapshots.Clear();
        }

        private static string State() { return signedIn ? "" : " ignored: signed out"; }

        private static void Log(string message) { if (debugLog) Debug.Log("PlayGameServices: " + message); }
    }
}
