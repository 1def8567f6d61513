/*
 * Stores the upgrades that subclasses fill from XML, indexed by level.
 */
using UnityEngine;

namespace Configs
{
	public abstract class UpgradableItemConfigBase : IUpgradableItemConfig
	{
		protected IUpgradeConfig[] upgrades;

		protected UpgradableItemConfigBase()
		{
		}

		/// <summary>
		/// A level above the last index logs a warning and is clamped; for example, with 3
		/// upgrades, level 5 returns upgrades[2].
		/// </summary>
		public IUpgradeConfig GetUpgrade(int upgradeLevel)
		{
			int max = MaxUpgradeLevel;
			if (upgradeLevel > max)
			{
				Debug.Log("Warning! Max upgrade level is: " + max + " but requested: " + upgradeLevel);
				return upgrades[max];
			}

			return upgrades[upgradeLevel];
		}

		public int MaxUpgradeLevel
		{
			get
			{
				return upgrades.Length - 1;
			}
		}
	}
}
