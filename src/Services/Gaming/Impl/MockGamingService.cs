using Events;
using UnityEngine;

namespace Services.Gaming.Impl
{
	public class MockGamingService : IGamingService
	{
		public event System.EventHandler<EventArgs<bool>>   LocalUserAuthenticated;

		public void AuthenticateLocalUser()
		{
			Debug.Log("AuthenticateLocalUser");

			// The event is raised synchronously inside the call, so a subscriber must be attached
			// before AuthenticateLocalUser is invoked to see it.
			if (LocalUserAuthenticated != null)
			{
				LocalUserAuthenticated(this, new EventArgs<bool> (true));
			}
		}

		public void ReportScore(int score, string leaderboardId)
		{
			Debug.Log(string.Format("Reported score: {0} for leaderboard {1}", score, leaderboardId));
		}

		public void ReportAchievement(string achievementId, float progress)
		{
			Debug.Log(string.Format("Reported achievement: {0} with progress {1}", achievementId, progress));
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("ShowLeaderboardUI");
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("ShowAchievementsUI");
		}

		public bool IsSupported      { get { return true; } }
		public bool IsEnabled        { get; set; }
		public bool IsAuthenticated  { get { return true; } }
	}
}
