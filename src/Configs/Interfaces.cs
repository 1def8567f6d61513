/*
 * Declares the small contracts that config objects share: gathering asset ids, icon and price
 * data, per-level upgrades and avatar model ids. It also declares hooks that let an upgrade change
 * a day config or a prop act on a game object. Upgrade and avatar-prop configs combine several of
 * these, so one object can be priced, contribute asset ids and carry an icon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Configs
{
    public interface IAssetContainer
    {
        /// <summary>
        /// Fills a collection the caller passes in rather than returning a new one, so several
        /// configs can add to one shared set.
        /// </summary>
        void MergeAssetIds(ICollection<string> assetIds);
    }

    public interface IIconConfig
    {
        string IconTextureId { get; }
    }

    public interface IPricedItem
    {
        int CoinPrice { get; }
        int CrystalPrice { get; }
    }

    public interface IUpgradableItemConfig
    {
        IUpgradeConfig GetUpgrade(int upgradeLevel);
        int MaxUpgradeLevel { get; }
    }

    public interface IUpgradeConfig : IAssetContainer, IPricedItem
    {
        PropConfig Prop { get; }
        IList<PropConfig> Props { get; }
        bool IsHiddenInLocation { get; }
        float CustomerPatienceModifier { get; }
        int AddFoodPrice { get; }
        IList<Vector3> ShopTagPositions { get; }
        IList<Vector3> ShopPurchaseEffectPositions { get; }
        string Description { get; }
    }

    public interface IAvatarConfig : IAssetContainer
    {
        string BodyModelId { get; }
        string BodyTextureId { get; }
        string HeadTextureId { get; }

        string BodyExtraModelId { get; }

        IList<string> HeadwearModelIds { get; }
        IList<string> HeadAccessoryModelIds { get; }
        IList<string> NeckwearModelIds { get; }
        IList<string> FootwearModelIds { get; }
    }

    public interface IAvatarPropConfig : IAssetContainer, IIconConfig, IPricedItem
    {
        bool IsHiddenUntilOwned { get; }
    }

    public interface IDayConfigModifier
    {
        void Apply(DayConfig dayConfig, IUpgradeConfig upgrade);
    }

    public interface IPropAction
    {
        void Apply(GameObject gameObject);
    }
}
