/*
 * Shows a hint on the entertainment upgrade button while no equipped entertainment item has the
 * FishBowl feature. ShowHintInShop sets the flag, so CanShowHint stays false afterwards.
 */
namespace Game.ForcedShopHints
{
	public class Bruno_022 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_bruno_022";

		public Bruno_022()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && !IsEntertainmentItemEquipped(Configs.ItemFeature.FishBowl);
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get and equip the fish tank to complete the challenge", "entertainmentUpgradeButton");
		}
	}
}
