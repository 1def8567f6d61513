/*
 * Fixing challenge for entertainment items whose feature flags include FirePlace; the cleaning
 * sound is replayed every 1.2 seconds while one is worked on.
 */
using Configs;

namespace Game.Challenges {

    public class CleanFireplace : FixEntertainmentItemBase {

        private static ItemFeature MatchingItemFeature = ItemFeature.FirePlace;

        private static string SoundFxId = "SoundFx/cleaning_animation_loop";

        private const float SoundFxDuration = 1.2f;

        public CleanFireplace(ChallengeConfig config, Core.LocationLogic locationLogic) : base(config, locationLogic, MatchingItemFeature, SoundFxId, SoundFxDuration) { }
    }
}
