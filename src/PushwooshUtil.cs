/*
 * Sends the player's purchased-crystal total and current star count to the push service as tags.
 */
using Services.Push;
using Saves;

public static class PushwooshUtil
{
	public static void SetAllTags()
	{
		PushService.Instance.SetTag("In-app Purchase", UserProfile.Current.GetInt("purchasedCrystalAmount"));
		PushService.Instance.SetTag("Stars", UserProfile.Current.StarAmount);
	}
}
