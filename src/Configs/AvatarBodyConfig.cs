/*
 * Describes a purchasable avatar body: model, body and head textures, an optional extra model, an
 * icon and prices. MergeAssetIds adds the model and both texture IDs even when they are null, and
 * adds the extra model only when it is set.
 */
using System.Collections.Generic;


namespace Configs
{
    public class AvatarBodyConfig : IAssetContainer, IAvatarPropConfig, IIconConfig, IPricedItem
    {
        public AvatarBodyConfig()
        {
            // By default the body is free and visible before it is owned.
            CoinPrice = 0;
            CrystalPrice = 0;
            IsHiddenUntilOwned = false;
        }

        public string BodyModelId { get; set; }

        public string BodyTextureId { get; set; }

        public string HeadTextureId { get; set; }

        public string ExtraModelId { get; set; }

        public string IconTextureId { get; set; }

        public int CoinPrice { get; set; }

        public int CrystalPrice { get; set; }

        public bool IsHiddenUntilOwned { get; set; }

        public void MergeAssetIds(ICollection<string> assetIds)
        {
            assetIds.Add(BodyModelId);
            assetIds.Add(BodyTextureId);
            assetIds.Add(HeadTextureId);
            if (ExtraModelId != null)
                assetIds.Add(ExtraModelId);
        }
    }
}
