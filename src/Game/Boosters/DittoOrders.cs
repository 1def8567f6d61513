/*
 * Timed booster that reads the location's NextFoodId once at activation and exposes it through
 * NextFoodId for 45 seconds, then resets it to null.
 */
using Configs;

namespace Game.Boosters {
    public class DittoOrders : ActivatableBoosterBase {

        private const float Duration = 45.0f;

        public DittoOrders(BoosterConfig config, Core.LocationLogic locationLogic) : base(Duration, config, locationLogic) { }

        protected override void OnActivated() {
            base.OnActivated();
            NextFoodId = LocationLogic.NextFoodId;
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
            NextFoodId = null;
        }
    }
}
