/*
 * Timed booster that, for 45 seconds, scales the location's customer eating delay by 0.2 and plays
 * its sound on activation.
 */
using Configs;
using Game.Core;

namespace Game.Boosters {
    public class SpeedEater : ActivatableBoosterBase {

        private const float Duration = 45.0f;

        private const float CustomerEatingDelayFactor = 0.2f;

        public SpeedEater(BoosterConfig config, LocationLogic locationLogic) : base(Duration, config, locationLogic) { }

        protected override void OnActivated() {
            base.OnActivated();
            Sounds.SoundManager.Instance.PlayFx("SoundFx/speed_eater_booster", false);
            LocationLogic.CustomerEatingDelay *= CustomerEatingDelayFactor;
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
            // Dividing by the same factor undoes the earlier multiply, e.g. 5 → 1 → 5 seconds, and
            // keeps any other scaling applied in between.
            LocationLogic.CustomerEatingDelay /= CustomerEatingDelayFactor;
        }
    }
}
