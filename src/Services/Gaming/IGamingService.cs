using System;

namespace Services.Gaming
{
    /// <summary>
    /// Abstract base gaming service.
    /// </summary>
    public interface IGamingService
    {
        /// <summary>
        /// Carries the authentication outcome as a bool, so listeners hear of failures as well as
        /// successes.
        /// </summary>
        event EventHandler<Events.EventArgs<bool>> LocalUserAuthenticated;

        /// <summary>
        /// Indicates availability of current gaming service.
        /// </summary>
        bool IsSupported { get; }

        ///<summary>
        /// Switches gaming service on or off.
        /// Available only if <see cref="IsSupported"/> is true.
        ///</summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Separate from IsEnabled: a service can be enabled yet not authenticated, so check this
        /// before reporting scores or achievements.
        /// </summary>
        bool IsAuthenticated { get; }

        ///<summary>
        /// Performs explicit authentication sequence on local user.
        ///</summary>
        void AuthenticateLocalUser();

        ///<summary>
        /// Reports new score to specified leaderboard.
        ///</summary>
        ///<param name="score">score value.</param>
        ///<param name="leaderboardId">identifier of leaderboard.</param>
        void ReportScore(int score, string leaderboardId);

        ///<summary>
        /// Reports achievement progress.
        ///</summary>
        ///<param name="achievementId">identifier of achievement.</param>
        ///<param name="progress">new absolute value of achievement progress.</param>
        void ReportAchievement(string achievementId, float progress);

        ///<summary>
        /// Displays gaming service leaderboard UI.
        ///</summary>
        void ShowLeaderboardUI();

        ///<summary>
        /// Displays gaming service achievements UI.
        ///</summary>
        void ShowAchievementsUI();
    }
}
