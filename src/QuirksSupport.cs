/*
 * For profiles that own the starter pack, opening the world map raises the waiter skates to at
 * least level 2, the same minimum StoreItemUtil grants with that pack.
 */
using Saves;

public static class QuirksSupport
{
	public static void WorldMapOpened()
	{
		var user = UserProfile.Current;
		if (user == null)
		{
			return;
		}
		
		if (user.HasItem("Configs/StoreItems/starter_pack") && user.GetItemUpgradeLevel("Configs/Skates/waiter_skates") < 2)
		{
			user.SetItemUpgradeLevel("Configs/Skates/waiter_skates", 2);
		}
	}
}
