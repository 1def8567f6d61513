/*
 * Creeper challenge using the fish-bone model, which is turned 90 degrees about the vertical axis
 * after each LookAt while it walks.
 */
using Configs;
using Game.Core;

namespace Game.Challenges {

    public class CatchFishCreeper : CatchCreeperBase {

        private const string AssetId = "Prefabs/Challenge_Assets/FishBoneCreeper.unity3d";

        public CatchFishCreeper(ChallengeConfig config, LocationLogic locationLogic) : base(AssetId, config, locationLogic) {
            CreeperView.FixRotationValue = 90.0f;
        }
    }
}
