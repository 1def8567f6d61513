/*
 * Fixing challenge for items created from the config. The cleaning sound is replayed every 1.7
 * seconds, and CustomerPatienceModifier is set to 0.6666 instead of the neutral 1.
 */
using Configs;
using Game.Core;
using UnityEngine;

namespace Game.Challenges {

    public class CleanLocationItem : FixLocationItemBase {

        private const string SoundFxId = "SoundFx/cleaning_animation_loop";

        private const float SoundFxDuration = 1.7f;

        private const float CustomerPatienceModifierValue = 0.6666f;

        public CleanLocationItem(ChallengeConfig config, LocationLogic locationLogic) : base(config, locationLogic, SoundFxId, SoundFxDuration) {
            CustomerPatienceModifier = CustomerPatienceModifierValue;
        }
    }
}
