/*
 * Holds the results of one day in a struct whose readonly fields are set only by the constructor,
 * so they cannot be reassigned afterwards.
 */
using Game.Challenges;

namespace Game.Core {
    public struct DayResult {
        public readonly int             Goal;
        public readonly int             ExpertGoal;
        public readonly int             Earned;
        public readonly bool            ImprovedScore;
        /// <summary>
        /// Readonly fixes only this reference; the challenge object it points to can still change.
        /// </summary>
        public readonly ChallengeBase   Challenge;
        public readonly int             UsedBoosterCount;
        public readonly bool            CustomerLostPatience;

        /// <summary>
        /// Each argument is stored unchecked, so a null challenge or negative counts pass through
        /// as given.
        /// </summary>
        public DayResult(int goal, int expertGoal, int earned, bool improvedScore, ChallengeBase challenge, int usedBoosterCount, bool customerLostPatience) {
            Goal = goal;
            ExpertGoal = expertGoal;
            Earned = earned;
            ImprovedScore = improvedScore;
            Challenge = challenge;
            UsedBoosterCount = usedBoosterCount;
            CustomerLostPatience = customerLostPatience;
        }
    }
}
