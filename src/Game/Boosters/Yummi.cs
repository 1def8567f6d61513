/*
 * Booster that only sets AddFoodPrice to five at construction and applies nothing itself.
 */
using Configs;
using Game.Core;

namespace Game.Boosters {
    public class Yummi : BoosterBase {

        public const int AddFoodPriceValue = 5;

        public Yummi(BoosterConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            AddFoodPrice = AddFoodPriceValue;
        }
    }
}
