/*
 * Decides whether to offer rewards, a rating prompt and a starter pack by reading and writing
 * values on the current user profile. Each time-gated check stores the current UTC time as a
 * tick-count string. It returns true only when the stored value is missing, unparsable or old
 * enough, restamping at that moment, so a true result is used up by the call itself.
 */
using System;
using Saves;
using UI;

namespace Interstitials {
    public class InterstitialManager {
        private static InterstitialManager instance;

        /// <summary>
        /// Created on first access and shared afterwards.
        /// </summary>
        public static InterstitialManager Instance {
            get {
                if (instance == null) {
                    instance = new InterstitialManager();
                }
                return instance;
            }
        }

        private InterstitialManager() {
        }

        /// <summary>
        /// Returns true at most once per profile. This needs a player who has played and a profile
        /// created in a different version; the first call stores the rewarded version, and later
        /// calls find it and return false.
        /// </summary>
        public bool CheckAppUpdateReward() {
            if (!UserProfile.Current.IsGamePlayed || "1.4.0" == UserProfile.Current.CreatedInBundleVersion) {
                return false;
            }

            string rewardedVersion = UserProfile.Current.GetString("appUpdateRewardBundleVersion");
            if ("1.4.0" != rewardedVersion) {
                UserProfile.Current.SetString("appUpdateRewardBundleVersion", "1.4.0");
                return true;
            }

            return false;
        }

        /// <summary>
        /// After a true result, calls within the next 24 hours return false. A stamp stored 23
        /// hours ago gives TotalDays of about 0.96, so the call returns false and keeps the old
        /// stamp.
        /// </summary>
        public bool CheckDailyItem() {
            if (!UserProfile.Current.IsGamePlayed) {
                return false;
            }

            DateTime dateTime = DateTime.UtcNow;
            if (dateTime.Year >= 2016) {
                return false;
            }

            string rewardTimeStamp  = UserProfile.Current.GetString("dailyItemRewardTimeStamp");
            long rewardTimeStampNumber;
            // A missing or non-numeric stamp fails to parse and counts as eligible, which is how
            // the first reward is granted.
            bool parseSuccess = Int64.TryParse(rewardTimeStamp, out rewardTimeStampNumber);
            if (!parseSuccess || dateTime.Subtract(new DateTime(rewardTimeStampNumber)).TotalDays >= 1) {
                UserProfile.Current.SetString("dailyItemRewardTimeStamp", DateTime.UtcNow.Ticks.ToString());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same rule as CheckDailyItem with its own stamp key, so the item and the booster are
        /// timed independently.
        /// </summary>
        public bool CheckDailyBooster() {
            if (!UserProfile.Current.IsGamePlayed) {
                return false;
            }
            
            DateTime dateTime = DateTime.UtcNow;
            if (dateTime.Year >= 2016) {
                return false;
            }
            
            string rewardTimeStamp  = UserProfile.Current.GetString("dailyBoosterRewardTimeStamp");
            long rewardTimeStampNumber;
            bool parseSuccess = Int64.TryParse(rewardTimeStamp, out rewardTimeStampNumber);
            if (!parseSuccess || dateTime.Subtract(new DateTime(rewardTimeStampNumber)).TotalDays >= 1) {
                UserProfile.Current.SetString("dailyBoosterRewardTimeStamp", DateTime.UtcNow.Ticks.ToString());
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Allows a rewarded video once every six minutes. A stamp 5 minutes 59 seconds old gives
        /// false; one 6 minutes old gives true and restamps.
        /// </summary>
        public bool CheckRewardedVideo() {
            if (!UserProfile.Current.IsGamePlayed) {
                return false;
            }

            DateTime dateTime = DateTime.UtcNow;
            string rewardTimeStamp  = UserProfile.Current.GetString("rewardVideoTimeStamp");
            long rewardTimeStampNumber;
            bool parseSuccess = Int64.TryParse(rewardTimeStamp, out rewardTimeStampNumber);
            if (!parseSuccess || dateTime.Subtract(new DateTime(rewardTimeStampNumber)).TotalMinutes >= 6) {
                UserProfile.Current.SetString("rewardVideoTimeStamp", DateTime.UtcNow.Ticks.ToString());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true on every second call until SetAppRated. A stored 0 becomes 1 and is saved,
        /// returning false; then 1 becomes 2, the counter resets to 0, and the call returns true.
        /// </summary>
        public bool CheckRateApp() {
            if (UserProfile.Current.GetBool("appRated")) {
                return false;
            }

            int dayNumCounter = UserProfile.Current.GetInt("appRatedDayNumCounter");
            dayNumCounter++;
            if (dayNumCounter == 2) {
                UserProfile.Current.SetInt("appRatedDayNumCounter", 0);
                return true;
            }

            UserProfile.Current.SetInt("appRatedDayNumCounter", dayNumCounter);
            return false;
        }

        public void SetAppRated() {
            UserProfile.Current.SetBool("appRated", true);
        }

        /// <summary>
        /// While the profile lacks the starter pack item, adds a StarterPackPopup to context at
        /// most once per hour, writing the new stamp first.
        /// </summary>
        public void RequestStarterPack(UIView context) {
            if (!UserProfile.Current.HasItem("Configs/StoreItems/starter_pack")) {
                string promoteServicePackTimeStamp = UserProfile.Current.GetString("promoteServicePackTimeStamp");
                long rewardTimeStampNumber;
                bool parseSuccess = Int64.TryParse(promoteServicePackTimeStamp, out rewardTimeStampNumber);
                DateTime dateTime = DateTime.UtcNow;
                if (!parseSuccess || dateTime.Subtract(new DateTime(rewardTimeStampNumber)).TotalHours >= 1) {
                    UserProfile.Current.SetString("promoteServicePackTimeStamp", DateTime.UtcNow.Ticks.ToString());
                    context.AddChild(new StarterPackPopup());
                }
            }
        }
    }
}
