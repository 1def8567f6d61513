/*
 * Sets the counter's FoodCookingTime to two seconds as soon as the booster is constructed.
 */
using Configs;
using Game.Core;

namespace Game.Boosters {
    public class SuperCook : BoosterBase {

        private const float FoodCookingTime = 2.0f;

        public SuperCook(BoosterConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            locationLogic.Counter.FoodCookingTime = FoodCookingTime;
        }
    }
}
