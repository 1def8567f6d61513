/*
 * Generic upgradable item whose XML Upgrades array holds plain UpgradeConfig elements, stored as
 * the base class's per-level upgrade table.
 */
using System;
using System.Xml.Serialization;

namespace Configs
{
	public class UpgradableItemConfig : UpgradableItemConfigBase
	{
		public UpgradableItemConfig()
		{
		}
		
		[XmlArray("Upgrades")]
		[XmlArrayItem("UpgradeConfig")]
		public UpgradeConfig[] _Upgrades
		{
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { upgrades = value; }
		}
	}
}
