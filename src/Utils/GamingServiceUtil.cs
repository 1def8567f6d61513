/*
 * Submits a best score to the gaming service's leaderboard through its shared instance, using the
 * Android leaderboard id.
 */
using UnityEngine;
using Utils;
using Services.Gaming;

namespace Utils {
    public static class GamingServiceUtil {

        private const string IOS_LEADERBOARD_ID = "YOUR_IOS_LEADERBOARD_ID";
        private const string ANDROID_LEADERBOARD_ID = "YOUR_ANDROID_LEADERBOARD_ID";

        public static void ReportBestScore(int score) {
            GamingService.Instance.ReportScore(score, ANDROID_LEADERBOARD_ID);
        }
    }
}
