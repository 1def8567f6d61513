/*
 * Shows a one-time hint on the table layout upgrade button while the penny basic table layout is
 * at upgrade level zero. The flag set when showing ends it.
 */
namespace Game.ForcedShopHints
{
	public class Penny_010 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_penny_010";

		public Penny_010()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && GetItemUpgradeLevel("Configs/TableLayouts/penny_basic_table_layout") == 0;
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get the extra table to complete the challenge", "tableLayoutUpgradeButton");
		}
	}
}
