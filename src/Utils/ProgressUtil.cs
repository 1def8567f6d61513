/*
 * Decides whether a stage is unlocked: two stages first need another stage's final day completed,
 * and every stage needs the star count of its first day unless that requirement is waived.
 */
using Configs;
using Saves;

namespace Utils
{
	public static class ProgressUtil
	{
		public static bool CanPlayStage(string stageId)
		{
			return IsLevelRequiredForStageCompleted(stageId) && StarAmountRequiredForStage(stageId) == 0;
		}
		
		public static bool IsLevelRequiredForStageCompleted(string stageId)
		{
			if (stageId == "Configs/GameStages/bruno_days")
			{
				return UserProfile.Current.IsGoalCompleted("Configs/GameStages/Penny/day_030");
			}
			else if (stageId == "Configs/GameStages/yaki_days")
			{
				return UserProfile.Current.IsGoalCompleted("Configs/GameStages/Bruno/day_030");
			}
			
			return true;
		}
		
		public static int StarAmountRequiredForStage(string stageId)
		{
			if (UserProfile.Current.IsStageStarPrerequisiteWaived(stageId))
			{
				return 0;
			}
			
			var stage = ConfigFactory.Instance.GetConfig<GameStageConfig>(stageId);
			// Only the stage's first day sets the star requirement.
			var day = ConfigFactory.Instance.GetConfig<DayConfig>(stage.DayIds[0]);
			var amount = day.StarPrerequisite;
			// Returns the full prerequisite, not the shortfall: a prerequisite of 30 with 12 stars
			// gives 30, and with 30 stars gives 0.
			return UserProfile.Current.StarAmount >= amount ? 0 : amount;
		}
	}
}
