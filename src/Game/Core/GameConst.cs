/*
 * Holds fixed tuning values for movement, day length, cooking, customer delays, tips and mood
 * thresholds as shared constants.
 */
namespace Game.Core
{
    public static class GameConst
    {
        public const float DefaultCharacterMoveSpeed = 4.0f;

        public const float DayDuration = 120.0f;

        public const float DefaultFoodCookingTime = 5.0f;

		public const float CustomerReadingDelay = 5.0f;

		public const float CustomerEatingDelay = 5.0f;

		public const int CustomerBestMoodTips = 3;

		public const int CustomerCoupleTips = 2;

		public const int CustomerPartyTips = 2;

		/// <summary>
		/// The best-mood threshold of 0.4 is lower than the average-mood threshold of 0.7.
		/// </summary>
		public const float CustomerBestMoodThreshold = 0.4f;

		public const float CustomerAverageMoodThreshold = 0.7f;
    }
}
