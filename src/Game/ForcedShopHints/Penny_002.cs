/*
 * Displays nothing. ShowHintInShop only sets the flag, so CanShowHint is true until that first
 * call.
 */
namespace Game.ForcedShopHints
{
	public class Penny_002 : ForcedShopHintBase
	{
		private const string FlagKey = "forceShop_penny_002";

		public Penny_002()
		{
		}

		public override bool CanShowHint
		{
			get
			{
				return !IsFlagSet(FlagKey);
			}
		}

		public override void ShowHintInShop(global::UI.UIView shopView)
		{
			SetFlag(FlagKey);
		}
	}
}
