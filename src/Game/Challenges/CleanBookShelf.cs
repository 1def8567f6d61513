/*
 * Fixing challenge for entertainment items whose feature flags include BookShelf; the cleaning
 * sound is replayed every 1.2 seconds while one is worked on.
 */
using Configs;

namespace Game.Challenges {

    public class CleanBookShelf : FixEntertainmentItemBase {

        private static ItemFeature MatchingItemFeature = ItemFeature.BookShelf;

        private static string SoundFxId = "SoundFx/cleaning_animation_loop";

        private const float SoundFxDuration = 1.2f;

        public CleanBookShelf(ChallengeConfig config, Core.LocationLogic locationLogic) : base(config, locationLogic, MatchingItemFeature, SoundFxId, SoundFxDuration) { }
    }
}
