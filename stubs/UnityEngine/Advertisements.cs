// Stand-in for UnityEngine.Advertisements (Unity Ads): no ad is ever ready and Show reports Failed, unless a test
// calls Advertisement.TestLetNextAdFinish() to let the next ad be ready and finish.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public bool pause { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool initialized;
        private static int adsLetFinish;

        /// <summary>The game runs as its Android build, where Unity Ads is supported.</summary>
        public static bool isSupported { get { return Application.platform == RuntimePlatform.Android; } }

        public static bool isInitialized { get { return initialized; } }

        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode) { initialized = true; }

        public static bool isReady() { return isReady(null); }

        /// <summary>True only while a test has let an ad finish and it has not been shown yet.</summary>
        public static bool isReady(string zoneId) { return initialized && adsLetFinish > 0; }

        public static void Show() { Show(null, null); }

        public static void Show(string zoneId) { Show(zoneId, null); }

        /// <summary>Reports Finished for an ad a test let finish, otherwise Failed; the callback runs at once.</summary>
        public static void Show(string zoneId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (isReady(zoneId))
            {
                adsLetFinish--;
                result = ShowResult.Finished;
            }
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }

        /// <summary>Test hook: the next ad is ready and, when shown, finishes.</summary>
        public static void TestLetNextAdFinish() { adsLetFinish++; }

        internal static void Reset()
        {
            initialized = false;
            adsLetFinish = 0;
            allowPrecache = false;
        }
    }
}
