/*
 * Shows a hint on the food upgrade button while the lobster special food is at upgrade level zero.
 * ShowHintInShop sets the flag, after which CanShowHint is false.
 */
namespace Game.ForcedShopHints
{
	public class Penny_007 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_penny_007";

		public Penny_007()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && GetItemUpgradeLevel("Configs/SpecialFood/penny_lobster") == 0;
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get the special Lobster dish to complete the challenge", "foodUpgradeButton");
		}
	}
}
