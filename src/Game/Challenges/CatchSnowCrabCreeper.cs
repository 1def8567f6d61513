/*
 * Creeper challenge using the snow crab model with no rotation correction; all behaviour comes
 * from the base class.
 */
using Configs;
using Game.Core;

namespace Game.Challenges {

    public class CatchSnowCrabCreeper : CatchCreeperBase {

        private const string AssetId = "Prefabs/Challenge_Assets/SnowCrabCreeper.unity3d";

        public CatchSnowCrabCreeper(ChallengeConfig config, LocationLogic locationLogic) : base(AssetId, config, locationLogic) {
        }
    }
}
