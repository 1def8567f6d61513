using Configs;

namespace Game.LocationItems
{
    /// <summary>
    /// Holds the cash register's config and upgrade level.
    /// </summary>
    public class CashRegisterLogic : UpgradableItemLogic
    {
        public override void Setup(string configId)
        {
            this.Setup<CashRegisterConfig>(configId);
        }
    }
}
