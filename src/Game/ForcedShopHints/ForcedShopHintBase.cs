/*
 * Shared helpers for shop hints, each reading or writing UserProfile.Current, plus a way to attach
 * a HintBubble to a named control in a view. Subclasses test a flag plus a condition in
 * CanShowHint and set that flag in ShowHintInShop.
 */
using Saves;

namespace Game.ForcedShopHints
{
	public abstract class ForcedShopHintBase
	{
		protected ForcedShopHintBase()
		{
		}

		protected int GetItemUpgradeLevel(string itemId)
		{
			return UserProfile.Current.GetItemUpgradeLevel(itemId);
		}

		protected bool IsEntertainmentItemEquipped(Configs.ItemFeature feature)
		{
			string[] array = UserProfile.Current.EntertainmentIds;
			for(int i = 0; i < array.Length; i++)
			{
				if(!string.IsNullOrEmpty(array[i]))
				{
					Configs.EntertainmentConfig config = Configs.ConfigFactory.Instance.GetConfig<Configs.EntertainmentConfig>(array[i]);
					// Every bit of feature must be present in the config's Feature. Empty slots
					// are skipped, and an empty array yields false.
					if((config.Feature & feature) == feature)
						return true;
				}
			}
			return false;
		}

		protected bool IsFlagSet(string key)
		{
			return UserProfile.Current.GetBool(key);
		}

		protected void SetFlag(string key)
		{
			UserProfile.Current.SetBool(key, true);
		}

		protected void ShowHint(global::UI.UIView view, string message, string controlName)
		{
			view.AddChild(new global::UI.HintBubble(message, view.Find(controlName)));
		}

		public abstract bool CanShowHint { get; }

		public abstract void ShowHintInShop(global::UI.UIView shopView);
	}
}
