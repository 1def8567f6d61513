/*
 * Contract for an upgradable item: config id, maxed state, upgrade config lookup and applying.
 */
using Configs;

namespace Game.LocationItems
{
    public interface IUpgradableItemLogic
    {
        string ConfigId { get; }

        bool IsMaxedUpgrade { get; }

        IUpgradeConfig GetUpgradeConfig(bool peekingNextUpgrade);

        void ApplyUpgrade();
    }
}
