/*
 * Shows a hint on the entertainment upgrade button while no equipped entertainment item has the
 * BookShelf feature. Setting the flag in ShowHintInShop makes CanShowHint false from then on.
 */
namespace Game.ForcedShopHints
{
	public class Bruno_028 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_bruno_028";

		public Bruno_028()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && !IsEntertainmentItemEquipped(Configs.ItemFeature.BookShelf);
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get and equip the book shelf to complete the challenge", "entertainmentUpgradeButton");
		}
	}
}
