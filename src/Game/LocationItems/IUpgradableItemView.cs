/*
 * Contract for an upgradable item's view: peek, apply and revert upgrades, and show purchase
 * effects.
 */
namespace Game.LocationItems
{
    public interface IUpgradableItemView
    {
        IUpgradableItemLogic Logic { get; }

        void PeekUpgrade();

        void ApplyUpgrade();

        void RevertUpgrade();

        void ShowPurchasedFx(float delay);
    }
}
