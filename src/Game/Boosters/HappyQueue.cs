/*
 * Sets the location's ForceCustomerBestMoodInQueue flag from the moment this booster is
 * constructed.
 */
using Configs;
using Game.Core;
using Gfx;
using Sounds;

namespace Game.Boosters {
    public class HappyQueue : BoosterBase {

        public HappyQueue(BoosterConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            locationLogic.ForceCustomerBestMoodInQueue = true;
        }
    }
}
