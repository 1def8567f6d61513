using System.Collections.Generic;


namespace Configs
{
    public class AvatarBodyConfig : IAssetContainer, IAvatarPropConfig, IIconConfig, IPricedItem
    {
        public AvatarBodyConfig()
        {
            CoinPrice = 0;
            CrystalPrice = 0;
            IsHiddenUntilOwned = false;
        }

        public string BodyModelId { get; private set; }

        public string BodyTextureId { get; private set; }

        public string HeadTextureId { get; private set; }

        public string ExtraModelId { get; private set; }

        public string IconTextureId { get; private set; }

        public int CoinPrice { get; private set; }

        public int CrystalPrice { get; private set; }

        public bool IsHiddenUntilOwned { get; private set; }

        public void MergeAssetIds(ICollection<string> assetIds)
        {
            // Body model and both textures are added even when null. Only ExtraModelId is skipped
            // when missing.
            assetIds.Add(BodyModelId);
            assetIds.Add(BodyTextureId);
            assetIds.Add(HeadTextureId);
            if (ExtraModelId != null)
                assetIds.Add(ExtraModelId);
        }
    }
}
