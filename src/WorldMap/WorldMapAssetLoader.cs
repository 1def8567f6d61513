/*
 * Queues what the world map needs before it is shown: the two selectable penguin characters, the
 * customer animation bundle, the bird prefab and the assets listed in the world-map scene config.
 */
using Assets;
using Configs;

namespace WorldMap
{
    public class WorldMapAssetLoader : SceneAssetLoaderBase
    {
        public override void Preload()
        {
            // These are the same config ids GameStartIntro uses to build the penguins, so their
            // assets are requested before the intro needs them.
            var maleConfig = ConfigFactory.Instance.GetConfig<CharacterConfig>("Configs/Characters/player_selection_male");
            var femaleConfig = ConfigFactory.Instance.GetConfig<CharacterConfig>("Configs/Characters/player_selection_female");

            LoadAssets(maleConfig);
            LoadAssets(femaleConfig);

            AssetCache.LoadAsset("Animations/Customers/Customer_Animations.unity3d", true);

            // The bird prefab that Birds instantiates six times.
            LoadAsset("Prefabs/Props/Bird_Baked.unity3d");

            var config = ConfigFactory.Instance.GetConfig<SceneConfig>("Configs/WorldMap/world_map_scene");
            LoadAssets(config);
        }
    }
}
