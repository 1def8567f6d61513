/*
 * Creeper challenge using the yeti spider model with no rotation correction; all behaviour comes
 * from the base class.
 */
using Configs;
using Game.Core;

namespace Game.Challenges {

    public class CatchYetiSpiderCreeper : CatchCreeperBase {

        private const string AssetId = "Prefabs/Challenge_Assets/YetiSpiderCreeper.unity3d";

        public CatchYetiSpiderCreeper(ChallengeConfig config, LocationLogic locationLogic) : base(AssetId, config, locationLogic) {
        }
    }
}
