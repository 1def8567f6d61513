/*
 * Cash register settings: the XML Upgrades array of CashRegisterUpgradeConfig is stored in the
 * inherited upgrades field. The getter throws, so the upgrades are read through the base class.
 */
namespace Configs
{
    public class CashRegisterConfig : UpgradableItemConfigBase
    {
        public CashRegisterConfig()
        {
        }

        [System.Xml.Serialization.XmlArrayAttribute("Upgrades")]
        [System.Xml.Serialization.XmlArrayItemAttribute("CashRegisterUpgradeConfig")]
        public CashRegisterUpgradeConfig[] _Upgrades
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { upgrades = value; }
        }
    }
}
