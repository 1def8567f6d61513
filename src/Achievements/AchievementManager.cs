/*
 * Unlocks achievements by checking progress whenever gameplay events occur: the end of a day, a
 * served customer, a seated group, or entering the world map. Every check first asks the current
 * user profile whether the achievement is already earned, so each one is granted at most once.
 * Counting achievements also keep a running tally in the profile under their own key. When a
 * condition is met, EarnAchivement reports to the gaming service, marks the achievement in the
 * profile, and records a stat, in that order.
 */
using Configs;
using Game.Characters;
using Saves;
using Services.Gaming;
using Utils;

namespace Achievements
{
	public class AchievementManager
	{
        /// <summary>
        /// Created lazily on the first Instance read and never replaced afterwards.
        /// </summary>
        private static AchievementManager instance;

        private AchievementManager()
        {
        }

        public static AchievementManager Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new AchievementManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Called once per finished day; usedBoosterCount and customerLostPatience describe only
        /// that day, while the coin, score and star checks read totals stored in the profile.
        /// </summary>
        public void DayCompleted(int usedBoosterCount, bool customerLostPatience)
        {
            // The day's id selects which day's best earnings GetMaxEarned reports, so only a
            // single day's result can cross the 1000 threshold.
            string dayId = UserProfile.Current.DayId;

            // earn_coins_in_a_day

            if (!IsAchivementEarned("Configs/Achievements/earn_coins_in_a_day") &&
                UserProfile.Current.GetMaxEarned(dayId) >= 1000)
            {
                EarnAchivement("Configs/Achievements/earn_coins_in_a_day");
            }

            // dont_lose_customer

            if (!IsAchivementEarned("Configs/Achievements/dont_lose_customer") && !customerLostPatience)
            {
                EarnAchivement("Configs/Achievements/dont_lose_customer");
            }

            // earn_coins_total

            if (!IsAchivementEarned("Configs/Achievements/earn_coins_total") &&
                UserProfile.Current.CoinAmount >= 10000)
            {
                EarnAchivement("Configs/Achievements/earn_coins_total");
            }

            // improve_score

            if (!IsAchivementEarned("Configs/Achievements/improve_score") &&
                UserProfile.Current.ScoreImprovedCount >= 25)
            {
                EarnAchivement("Configs/Achievements/improve_score");
            }

            // use_3_boosters

            if (!IsAchivementEarned("Configs/Achievements/use_3_boosters") && usedBoosterCount == 3)
            {
                EarnAchivement("Configs/Achievements/use_3_boosters");
            }

	        // all_stars_in_pennys

	        if(!IsAchivementEarned("Configs/Achievements/all_stars_in_pennys") && StarAmountForStage("Configs/GameStages/penny_days") == 90)
	        {
                EarnAchivement("Configs/Achievements/all_stars_in_pennys");
	        }
            
            // all_stars_in_brunos
            
            if(!IsAchivementEarned("Configs/Achievements/all_stars_in_brunos") && StarAmountForStage("Configs/GameStages/bruno_days") == 90)
            {
                EarnAchivement("Configs/Achievements/all_stars_in_brunos");
            }
            
            // all_stars_in_yakis
            
            if (!IsAchivementEarned("Configs/Achievements/all_stars_in_yakis") && StarAmountForStage("Configs/GameStages/yaki_days") == 90)
            {
                EarnAchivement("Configs/Achievements/all_stars_in_yakis");
            }
        }

        public void CustomerServed(CustomerLogic customerLogic)
        {
            // serve_lobster

            if (!IsAchivementEarned("Configs/Achievements/serve_lobster") && customerLogic.FoodId == "Configs/Food/Penny/lobster")
            {
                string key = "Configs/Achievements/serve_lobster_achievement_servedCount";
                // Read, add one, write back: a stored 49 becomes 50, reaches the threshold and
                // earns the achievement on this serve.
                int count = UserProfile.Current.GetInt(key) + 1;
                UserProfile.Current.SetInt(key, count);

                if (count >= 50)
                {
                    EarnAchivement("Configs/Achievements/serve_lobster");
                }
            }

            // serve_tempura

            if (!IsAchivementEarned("Configs/Achievements/serve_tempura") && customerLogic.FoodId == "Configs/Food/Yaki/tempura")
            {
                string key = "Configs/Achievements/serve_tempura_achievement_servedCount";
                int count = UserProfile.Current.GetInt(key) + 1;
                UserProfile.Current.SetInt(key, count);

                if (count >= 50)
                {
                    EarnAchivement("Configs/Achievements/serve_tempura");
                }
            }
            
            // serve_tiramisu

            if (!IsAchivementEarned("Configs/Achievements/serve_tiramisu") && customerLogic.FoodId == "Configs/Food/Bruno/tiramisu")
            {
                string key = "Configs/Achievements/serve_tiramisu_achievement_servedCount";
                int count = UserProfile.Current.GetInt(key) + 1;
                UserProfile.Current.SetInt(key, count);

                if (count >= 50)
                {
                    EarnAchivement("Configs/Achievements/serve_tiramisu");
                }
            }
        }

        public void CustomerGroupSeated(ICustomerGroup customerGroup)
        {
            // seat_party_girls

            if(!IsAchivementEarned("Configs/Achievements/seat_party_girls")
                && customerGroup.Table.IsParty
                && customerGroup.HasFeature(CharacterFeature.Female | CharacterFeature.Party))
            {
                string key = "Configs/Achievements/seat_party_girls_achievement_seatedCount";
                int count = UserProfile.Current.GetInt(key) + 1;
                UserProfile.Current.SetInt(key, count);

                if (count >= 50)
                {
                    EarnAchivement("Configs/Achievements/seat_party_girls");
                }
            }

            // seat_party_boys

            if (!IsAchivementEarned("Configs/Achievements/seat_party_boys")
                && customerGroup.Table.IsParty
                && customerGroup.HasFeature(CharacterFeature.Male | CharacterFeature.Party))
            {
                string key = "Configs/Achievements/seat_party_boys_achievement_seatedCount";
                int count = UserProfile.Current.GetInt(key) + 1;
                UserProfile.Current.SetInt(key, count);

                if (count >= 50)
                {
                    EarnAchivement("Configs/Achievements/seat_party_boys");
                }
            }

            // seat_couples

            if (!IsAchivementEarned("Configs/Achievements/seat_couples")
                && customerGroup.Table.IsDecorated
                && customerGroup.HasFeature(CharacterFeature.Male)
                && customerGroup.HasFeature(CharacterFeature.Female))
            {
                string key = "Configs/Achievements/seat_couples_achievement_seatedCount";
                int count = UserProfile.Current.GetInt(key) + 1;
                UserProfile.Current.SetInt(key, count);

                if (count >= 50)
                {
                    EarnAchivement("Configs/Achievements/seat_couples");
                }
            }
        }

        /// <summary>
        /// Unlocks come from whether the stage is playable at this point, so they are granted on
        /// the first world-map visit after the stage opens.
        /// </summary>
        public void WorldMapEntered()
        {
            // unlock_brunos

            if (!IsAchivementEarned("Configs/Achievements/unlock_brunos") && 
                ProgressUtil.CanPlayStage("Configs/GameStages/bruno_days"))
            {
                EarnAchivement("Configs/Achievements/unlock_brunos");
            }

            // unlock_yakis

            if (!IsAchivementEarned("Configs/Achievements/unlock_yakis") &&
                ProgressUtil.CanPlayStage("Configs/GameStages/yaki_days"))
            {
                EarnAchivement("Configs/Achievements/unlock_yakis");
            }
        }

        /// <summary>
        /// Each day of the stage adds one star for its goal, one for its expert goal and one for
        /// its challenge, so a day scores 0 to 3; a day with goal and challenge but no expert goal
        /// adds 2.
        /// </summary>
        private int StarAmountForStage(string stageId)
        {
            int starAmount = 0;
            UserProfile userProfile = UserProfile.Current;
            var dayIds = ConfigFactory.Instance.GetConfig<GameStageConfig>(stageId).DayIds;

            foreach (string dayId in dayIds)
            {
                if (userProfile.IsGoalCompleted(dayId)) ++starAmount;
                if (userProfile.IsExpertGoalCompleted(dayId)) ++starAmount;
                if (userProfile.IsChallengeCompleted(dayId)) ++starAmount;
            }

            return starAmount;
        }

        private bool IsAchivementEarned(string achivementId)
		{
			return UserProfile.Current.IsAchivementEarned(achivementId);
		}

		/// <summary>
		/// The profile id is mapped through its config to the id the gaming service expects; the
		/// 1.0f progress reports the achievement as fully complete.
		/// </summary>
		private void EarnAchivement(string achivementId)
		{
			var config = ConfigFactory.Instance.GetConfig<AchievementConfig>(achivementId);
			GamingService.Instance.ReportAchievement(config.AchivementId, 1.0f);
			UserProfile.Current.SetAchivementEarned(achivementId);

			StatUtil.AchievementUnlocked(achivementId);
		}
	}
}
