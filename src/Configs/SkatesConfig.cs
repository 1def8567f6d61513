/*
 * Skates item config. Its XML Upgrades list of SkatesUpgradeConfig entries is stored straight into
 * the inherited upgrades field, and reading the property throws.
 */
using System.Xml.Serialization;

namespace Configs
{
    public class SkatesConfig : UpgradableItemConfigBase
    {
        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("Upgrades")]
        [XmlArrayItem("SkatesUpgradeConfig")]
        public SkatesUpgradeConfig[] _Upgrades
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.upgrades = value; }
        }
        /***** END SERIALIZATION ONLY *****/
    }
}
