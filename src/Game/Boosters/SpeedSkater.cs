/*
 * Timed booster that enables the waiter view's speed skater mode with a factor of three for 60
 * seconds.
 */
using Game.Characters;
using Configs;
using Game.Core;

namespace Game.Boosters {
    public class SpeedSkater : ActivatableBoosterBase {

        private const float Duration = 60.0f;

        private const float SpeedFactor = 3.0f;

        public SpeedSkater(BoosterConfig config, LocationLogic locationLogic) : base(Duration, config, locationLogic) { }

        protected override void OnActivated() {
            base.OnActivated();
            LocationLogic.Waiter.GetComponent<WaiterView>().EnableSpeedSkater(SpeedFactor);
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
            // Passes the same factor back so the waiter view can undo exactly the change it
            // applied.
            LocationLogic.Waiter.GetComponent<WaiterView>().DisableSpeedSkater(SpeedFactor);
        }
    }
}
