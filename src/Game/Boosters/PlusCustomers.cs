/*
 * Booster that only sets ExtraCustomerGroupCount to five at construction and applies nothing
 * itself.
 */
using Configs;
using Game.Core;
using Gfx;

namespace Game.Boosters {
    public class PlusCustomers : BoosterBase {

        public const int CustomerGroupCount = 5;

        public PlusCustomers(BoosterConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            ExtraCustomerGroupCount = CustomerGroupCount;
        }
    }
}
