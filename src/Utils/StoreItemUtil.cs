/*
 * Applies a purchased store item to the current profile: currency changes, the starter pack's
 * contents, ownership and a running total of bought crystals.
 */
using Configs;
using Saves;

namespace Utils
{
	public static class StoreItemUtil
	{
		public static void ProcessPurchasedItem(string configId)
		{
			var config = ConfigFactory.Instance.GetConfig<StoreItemConfig>(configId);
			var user = UserProfile.Current;
			// A non-consumable item the profile already owns is ignored entirely, so processing it
			// again grants nothing.
			if (!config.IsConsumable && user.HasItem(configId))
			{
				return;
			}
			
			user.CoinAmount += config.CoinAmount;
			user.CrystalAmount += config.CrystalAmount;
			// The crystal price is subtracted after granted crystals are added, so an item with
			// CrystalAmount 50 and CrystalPrice 0 nets +50.
			user.CrystalAmount -= config.CrystalPrice;
			
			if (configId == "Configs/StoreItems/starter_pack")
			{
				user.SetItemAmount("Configs/Entertainments/tv_1", 1);
				user.SetItemAmount("Configs/Entertainments/fireplace_1", 1);
				user.SetItemAmount("Configs/Entertainments/sea_lion_1", 1);
				// Upgrade levels are only raised, never lowered, so a profile already above the
				// minimum keeps its level.
				if (user.GetItemUpgradeLevel("Configs/Skates/waiter_skates") < 2)
				{
					user.SetItemUpgradeLevel("Configs/Skates/waiter_skates", 2);
				}
				if (user.GetItemUpgradeLevel("Configs/TableLayouts/penny_basic_table_layout") < 1)
				{
					user.SetItemUpgradeLevel("Configs/TableLayouts/penny_basic_table_layout", 1);
				}
				
				user.EntertainmentId_0 = "Configs/Entertainments/tv_1";
				user.EntertainmentId_1 = "Configs/Entertainments/fireplace_1";
				user.EntertainmentId_2 = "Configs/Entertainments/sea_lion_1";
			}
			
			if (!config.IsConsumable)
			{
				user.SetItemAmount(configId, 1);
			}
			
			if (config.IsPurchaseableProduct && config.CrystalAmount > 0)
			{
				// Purchased crystal amount can always be tracked this way,
				// because other crystals are acquired before crystals are purchased.
				var purchasedCrystalAmount = user.GetInt("purchasedCrystalAmount");
				// This counter feeds the In-app Purchase push tag set by PushwooshUtil.
				user.SetInt("purchasedCrystalAmount", purchasedCrystalAmount + config.CrystalAmount);
			}
		}
	}
}
