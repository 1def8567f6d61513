/*
 * Counter item config. Its XML Upgrades list of CounterUpgradeConfig entries is stored in the
 * inherited upgrades field, and the property is write-only, so reading it throws.
 */
using System.Xml.Serialization;

namespace Configs
{
    public class CounterConfig : UpgradableItemConfigBase
    {
        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("Upgrades")]
        [XmlArrayItem("CounterUpgradeConfig")]
        public CounterUpgradeConfig[] _Upgrades
        {
            get
            {
                throw new System.InvalidOperationException("Cannot retrieve property directly.");
            }
            set
            {
                this.upgrades = value;
            }
        }
        /***** END SERIALIZATION ONLY *****/
    }
}
