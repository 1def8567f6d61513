/*
 * Shows a hint on the entertainment upgrade button while no equipped entertainment item has the
 * FirePlace feature. Setting the flag in ShowHintInShop keeps CanShowHint false afterwards.
 */
namespace Game.ForcedShopHints
{
	public class Penny_013 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_penny_013";

		public Penny_013()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && !IsEntertainmentItemEquipped(Configs.ItemFeature.FirePlace);
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get and equip the fireplace to complete the challenge", "entertainmentUpgradeButton");
		}
	}
}
