/*
 * Shows a one-time hint on the shop's table layout upgrade button while the bruno basic table
 * layout is at upgrade level zero. ShowHintInShop sets the flag that ends it.
 */
namespace Game.ForcedShopHints
{
	public class Bruno_003 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_bruno_003";

		public Bruno_003()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && GetItemUpgradeLevel("Configs/TableLayouts/bruno_basic_table_layout") == 0;
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get the extra table to complete the challenge", "tableLayoutUpgradeButton");
		}
	}
}
