/*
 * Shows a hint on the food upgrade button while the tempura special food is at upgrade level zero.
 * The flag set in ShowHintInShop keeps CanShowHint false from then on.
 */
namespace Game.ForcedShopHints
{
	public class Yaki_002 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_yaki_002";

		public Yaki_002()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && GetItemUpgradeLevel("Configs/SpecialFood/yaki_tempura") == 0;
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get the special Tempura dish to complete the challenge", "foodUpgradeButton");
		}
	}
}
