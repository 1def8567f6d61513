/*
 * Sets ExtraTime to 15 seconds and sets the location clock's HasExtraTime flag when constructed.
 */
using Configs;
using Game.Core;

namespace Game.Boosters {
    public class PlusTime : BoosterBase {

        public const float TimeAmount = 15.0f;

        public PlusTime(BoosterConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            ExtraTime = TimeAmount;
            locationLogic.Clock.HasExtraTime = true;
        }
    }
}
