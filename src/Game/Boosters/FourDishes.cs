/*
 * Sets the waiter's FoodItemsCapacity to four as soon as the booster is constructed; there is no
 * activation step.
 */
using Configs;
using Game.Core;

namespace Game.Boosters {
    public class FourDishes : BoosterBase {

        private const int FoodItemsCapacity = 4;

        public FourDishes(BoosterConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            LocationLogic.Waiter.FoodItemsCapacity = FoodItemsCapacity;
        }
    }
}
