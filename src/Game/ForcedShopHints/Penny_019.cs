/*
 * Shows a hint on the entertainment upgrade button while no equipped entertainment item has the Tv
 * feature. ShowHintInShop sets the flag, which turns CanShowHint false.
 */
namespace Game.ForcedShopHints
{
	public class Penny_019 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_penny_019";

		public Penny_019()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey) && !IsEntertainmentItemEquipped(Configs.ItemFeature.Tv);
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
			ShowHint(shopView, "Get and equip the TV to complete the challenge", "entertainmentUpgradeButton");
		}
	}
}
