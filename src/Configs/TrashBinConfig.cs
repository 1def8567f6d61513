/*
 * Trash bin configuration whose XML Upgrades array of TrashBinUpgradeConfig elements becomes the
 * base class's per-level upgrade table.
 */
using System;
using System.Xml.Serialization;

namespace Configs
{
	public class TrashBinConfig : UpgradableItemConfigBase
	{
		public TrashBinConfig()
		{
		}

		[XmlArray("Upgrades")]
		[XmlArrayItem("TrashBinUpgradeConfig")]
		public TrashBinUpgradeConfig[] _Upgrades
		{
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { upgrades = value; }
		}
	}
}
