/*
 * Sends gameplay, purchase and social events to StatService. Most events carry one named parameter
 * or none. DayStart, DayResult and LocationItemUpgraded instead pack several fields into one value
 * shaped like a query string, sent under the key data, so whatever reads the stats must split it
 * on & and =.
 */
using Services.Stat;

namespace Utils
{
	public static class StatUtil
	{
		public static void DayStart(string dayId,
         	string boosterId_1, string boosterId_2, string boosterId_3,
         	string entertainmentId_1, string entertainmentId_2, string entertainmentId_3)
		{
			// Arguments are inserted as they are, and string.Format turns a null into an empty
			// string, so a missing second booster gives ...&boosterId_2=&boosterId_3=... .
			var data = string.Format("dayId={0}&boosterId_1={1}&boosterId_2={2}&boosterId_3={3}&entertainmentId_1={4}&entertainmentId_2={5}&entertainmentId_3={6}",
			                         dayId, boosterId_1, boosterId_2, boosterId_3, entertainmentId_1, entertainmentId_2, entertainmentId_3);
			StatService.Instance.LogEvent("DayStart", "data", data);
		}
		
		public static void DayResult(string dayId, bool challengeCompleted, int earned, int maxEarned, int goal, int expertGoal, int coinAmount, int crystalAmount, int starAmount)
		{
			// string.Format writes the bool as True or False. For example, dayId d, true and 120
			// start the value with dayId=d&challengeCompleted=True&earned=120.
			var data = string.Format("dayId={0}&challengeCompleted={1}&earned={2}&maxEarned={3}&goal={4}&expertGoal={5}&coinAmount={6}&crystalAmount={7}&starAmount={8}",
			                         dayId, challengeCompleted, earned, maxEarned, goal, expertGoal, coinAmount, crystalAmount, starAmount);
			StatService.Instance.LogEvent("DayResult", "data", data);
		}
		
		public static void LocationItemUpgraded(string dayId, string itemId)
		{
			var data = string.Format("dayId={0}&itemId={1}", dayId, itemId);
			// Same packed format with two fields, for example dayId=x&itemId=y.
			StatService.Instance.LogEvent("LocationItemUpgraded", "data", data);
		}
		
		public static void DressUpItemPurchased(string itemId)
		{
			StatService.Instance.LogEvent("DressUpItemPurchased", "itemId", itemId);
		}
		
		public static void DressUpItemEquppied(string itemId)
		{
			StatService.Instance.LogEvent("DressUpItemEquppied", "itemId", itemId);
		}
		
		public static void WallpaperPurchased(string itemId)
		{
			StatService.Instance.LogEvent("WallpaperPurchased", "itemId", itemId);
		}
		
		public static void WallpaperEquppied(string itemId)
		{
			StatService.Instance.LogEvent("WallpaperEquppied", "itemId", itemId);
		}
		
		public static void EntertainmentPurchased(string itemId)
		{
			StatService.Instance.LogEvent("EntertainmentPurchased", "itemId", itemId);
		}
		
		public static void AchievementUnlocked(string achievementId)
		{
			StatService.Instance.LogEvent("AchievementUnlocked", "achievementId", achievementId);
		}
		
		public static void FacebookAppPageOpened()
		{
			// This overload sends only the event name, with no parameters.
			StatService.Instance.LogEvent("FacebookAppPageOpened");
		}
		
		public static void TwitterAppPageOpened()
		{
			StatService.Instance.LogEvent("TwitterAppPageOpened");
		}
		
		public static void UserCharacterSelected(bool isMale)
		{
			// Gender is sent as the text Male or Female, not as a bool.
			StatService.Instance.LogEvent("UserCharacterSelected", "gender", isMale ? "Male" : "Female");
		}
		
		public static void IAPCompleted(string itemId)
		{
			StatService.Instance.LogEvent("IAPCompleted", "itemId", itemId);
		}
		
		public static void IAPCancelled(string itemId)
		{
			StatService.Instance.LogEvent("IAPCancelled", "itemId", itemId);
		}
		
		public static void IAPFailed(string itemId, string message)
		{
			StatService.Instance.LogEvent("IAPFailed", "message", message);
		}
		
		public static void SharedScoreOnFacebook()
		{
			// Logged as SharedOnFacebook, not under the method's name, and SharedScoreOnTwitter
			// likewise logs SharedOnTwitter.
			StatService.Instance.LogEvent("SharedOnFacebook");
		}
		
		public static void SharedScoreOnTwitter()
		{
			StatService.Instance.LogEvent("SharedOnTwitter");
		}
	}
}
