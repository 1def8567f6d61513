/*
 * A fixing challenge that passes the shared fixing sound and its 1.2 second interval to
 * FixLocationItemBase, and sets the customer patience modifier to 0.6666 during the challenge.
 */
namespace Game.Challenges {
    using Configs;
    using Core;
    using Sounds;

    public class RepairLocationItem : FixLocationItemBase {

        private const string SoundFxId = "SoundFx/fixing_animation_loop";
        private const float SoundFxDuration = 1.2f;

        private const float CustomerPatienceModifierValue = 0.6666f;

        public RepairLocationItem(ChallengeConfig config, LocationLogic locationLogic)
            : base(config, locationLogic, SoundFxId, SoundFxDuration) {

            this.CustomerPatienceModifier = CustomerPatienceModifierValue;
        }
    }
}
