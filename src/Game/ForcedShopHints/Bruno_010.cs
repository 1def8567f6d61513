/*
 * Shows a hint on the food upgrade button while the tiramisu special food is at upgrade level
 * zero. The flag set in ShowHintInShop keeps CanShowHint false afterwards.
 */
namespace Game.ForcedShopHints
{
	public class Bruno_010 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_bruno_010";

		public Bruno_010()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && GetItemUpgradeLevel("Configs/SpecialFood/bruno_tiramisu") == 0;
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get the special Tiramisu dish to complete the challenge", "foodUpgradeButton");
		}
	}
}
