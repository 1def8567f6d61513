/*
 * Adapts the Prime31 Play Game Services plugin to the game's gaming-service interface. The
 * constructor subscribes to the plugin's static authentication, sharing and snapshot events and
 * republishes them as C# events. Score, achievement, leaderboard, achievements-UI and share
 * requests run at once when signed in. Otherwise they are queued with their arguments and
 * authentication is started; the queue is replayed in order after a successful sign-in. A failed
 * sign-in clears the authenticating flag but leaves queued commands in place.
 */
using System;
using System.Collections.Generic;
using Prime31;
using Events;

namespace Services.Gaming.Impl
{
	public class GooglePlayGame : IGamingService, IGooglePlayGameService
	{
		public event EventHandler<EventArgs<bool>>   LocalUserAuthenticated;
		public event EventHandler<EventArgs<string>> GPlusSharingCompleted;
		public event EventHandler<EventArgs<byte[]>> LoadSnapshotSucceeded;
		public event EventHandler                    LoadSnapshotFailed;

		// NOTE: Prime31 plugin for PlayGameServices processes commands immediately rather than
		// 		 waiting for authentication to complete. This causes UI to be displayed behind the 
		//		 game view. We workaround it using command queue.
		
		enum Command
		{
			ShowLeaderboardUI,
			ShowAchievementsUI,
			ReportScore,
			ReportAchievement,
			GPlusShare
		}

		/// <summary>
		/// Set when authenticate is called and cleared by either result handler, so requests made
		/// during sign-in start no second attempt.
		/// </summary>
		private bool authenticating = false;

		/// <summary>
		/// Parallel queues: each enqueue adds one command and one argument array, so dequeuing both
		/// together keeps them paired.
		/// </summary>
		private Queue<Command>  commandQueue = new Queue<Command> ();
		private Queue<object[]> commandArgs  = new Queue<object[]> ();

		public GooglePlayGame()
		{
			IsEnabled = true;

			GPGManager.authenticationSucceededEvent += OnAuthenticationSucceededEvent;
			GPGManager.authenticationFailedEvent 	+= OnAuthenticationFailedEvent;
			GPGManager.finishedSharingEvent      	+= OnFinishedSharingEvent;

			GPGManager.loadSnapshotSucceededEvent += OnLoadSnapshotSucceeded;
			GPGManager.loadSnapshotFailedEvent    += OnLoadSnapshotFailed;

			PlayGameServices.enableDebugLog(true);

		}

		private void OnLoadSnapshotSucceeded(GPGSnapshot snapshot) 
		{
			UnityEngine.Debug.Log("Loaded snapshot with name: " + snapshot.metadata.name);

	        if (LoadSnapshotSucceeded != null)
	        {
	            // The snapshot's raw bytes become the event payload.
	            LoadSnapshotSucceeded(this, new EventArgs<byte[]>(snapshot.snapshotData));
	        }
		}

		private void OnLoadSnapshotFailed(string message) 
		{
			UnityEngine.Debug.Log("Load snapshot failed: " + message);
			
	        if (LoadSnapshotFailed != null)
	        {
	            LoadSnapshotFailed(this, System.EventArgs.Empty);
	        }
		}

		private void OnFinishedSharingEvent(string result)
		{
            UnityEngine.Debug.Log("GPlus sharing result: " + result);

	        if (GPlusSharingCompleted != null)
	        {
	            GPlusSharingCompleted(this, new EventArgs<string>(result));
	        }
		}

		public void AuthenticateLocalUser()
		{
			// Example: three queued requests while signed out trigger a single authenticate call,
			// because the flag blocks the next two.
			if (IsSupported && IsEnabled && !authenticating)
			{
				PlayGameServices.authenticate();
				authenticating = true;
			}
		}

		public void ReportScore(int score, string leaderboardId)
		{
			if (!IsSupported)
			{
				return;
			}

			if (!IsEnabled)
			{
				return;
			}

			if (PlayGameServices.isSignedIn())
			{
				PlayGameServices.submitScore(leaderboardId, score, string.Empty);
			}
			else
			{
				// Arguments are stored as leaderboardId then score to match the casts in
				// ProcessCommandQueue; a different order fails the replay with an invalid cast.
				EnqueueCommand(Command.ReportScore, leaderboardId, score);
				AuthenticateLocalUser();
			}
		}

		public void ReportAchievement(string achievementId, float progress)
		{
			if (!IsSupported)
			{
				return;
			}

			if(!IsEnabled)
			{
				return;
			}

			if (PlayGameServices.isSignedIn())
			{
				// The progress value is not passed on; the achievement is unlocked in full.
				PlayGameServices.unlockAchievement(achievementId, true);
			}
			else
			{
				EnqueueCommand(Command.ReportAchievement, achievementId);
				AuthenticateLocalUser();
			}
		}

		public void ShowLeaderboardUI()
		{
			if (!IsSupported)
			{
				return;
			}

			if(!IsEnabled)
			{
				return;
			}

			if (PlayGameServices.isSignedIn())
			{
				PlayGameServices.showLeaderboards();
			}
			else
			{
				EnqueueCommand(Command.ShowLeaderboardUI);
				AuthenticateLocalUser();
			}
		}
		
		public void ShowAchievementsUI()
		{
			if (!IsSupported)
			{
				return;
			}

			if (!IsEnabled)
			{
				return;
			}

			if (PlayGameServices.isSignedIn())
			{
				PlayGameServices.showAchievements();
			}
			else
			{
				EnqueueCommand(Command.ShowAchievementsUI);
				AuthenticateLocalUser();
			}
		}

		public void GPlusShare(string prefillText = null, string urlToShare = null)
		{
			if (!IsSupported)
			{
				return;
			}

			if (!IsEnabled)
			{
				return;
			}

			if (PlayGameServices.isSignedIn())
			{
				PlayGameServices.showShareDialog(prefillText, urlToShare);
			}
			else
			{
				// Null prefill or URL values are stored as they are and cast back to string on
				// replay, which a null allows.
				EnqueueCommand(Command.GPlusShare, prefillText, urlToShare);
				AuthenticateLocalUser();
			}
		}

		public void AttemptSilentAuthentication()
		{
			if (!IsSupported)
			{
				return;
			}

			if (!IsEnabled)
			{
				return;
			}

			// Bypasses the authenticating flag and the command queue.
			PlayGameServices.attemptSilentAuthentication();
		}

		public void LoadSnapshot(string name)
		{
			if (IsSupported && IsEnabled)
			{
				try
				{
					PlayGameServices.loadSnapshot(name);
					UnityEngine.Debug.Log("Started loading snapshot: " + name);
				}
				catch (Exception pluginException)
				{
	                // Plugin exceptions and a disabled service both reach listeners through the
	                // single LoadSnapshotFailed event.
	                OnLoadSnapshotFailed("PlayGameServices.loadSnapshot error: " + pluginException);
				}
			}
			else
			{
                OnLoadSnapshotFailed("Service is disabled");
			}
		}

        public void SaveSnapshot(string name, byte[] data)
        {
			if (IsSupported && IsEnabled)
			{
				try
				{
					// Conflicts are left to the plugin with the LAST_KNOWN_GOOD policy; errors are
					// only logged, and no event is raised.
					PlayGameServices.saveSnapshot(
            			name,
            			true,
            			data,
            			"Penguin Diner 3D Save",
            			GPGSnapshotConflictPolicy.LAST_KNOWN_GOOD);
					
					UnityEngine.Debug.Log("Started saving snapshot: " + name);
				}
				catch (Exception pluginException)
				{
					UnityEngine.Debug.Log("PlayGameServices.saveSnapshot error: " + pluginException);
				}
			}
        }

		public bool IsSupported
		{
			get
			{
				// A constant true, so only IsEnabled gates the calls above.
				return true;		// Yes, its supported in Android.
			}
		}

		public bool IsEnabled { get; set; }

		/// <summary>
		/// Asks the plugin on each read rather than tracking sign-in state here.
		/// </summary>
		public bool IsAuthenticated	{ get { return PlayGameServices.isSignedIn(); } }

		private void OnAuthenticationFailedEvent(string message)
		{
			authenticating = false;

			UnityEngine.Debug.Log("Authentication failed: " + message);

			if (LocalUserAuthenticated != null)
			{
				LocalUserAuthenticated(this, new EventArgs<bool>(false));
			}
		}

		private void OnAuthenticationSucceededEvent(string userId)
		{
			authenticating = false;

			if (LocalUserAuthenticated != null)
			{
				LocalUserAuthenticated(this, new EventArgs<bool>(true));
			}

			// Subscribers hear of the sign-in before queued reports and UI are issued.
			ProcessCommandQueue();
		}

		private void EnqueueCommand(Command command, params object[] args)
		{
			commandQueue.Enqueue(command);
			// A command without arguments stores null; its replay case never indexes the array.
			commandArgs.Enqueue(args.Length == 0 ? null : args);
		}

		private void ProcessCommandQueue()
		{
			// Drains the queue until it is empty; the switch has no default case, so a command it
			// does not list would be dropped.
			while (commandQueue.Count > 0)
			{
				Command command       = commandQueue.Dequeue();
				object[] commandArgs  = this.commandArgs.Dequeue();

				switch(command)
				{
					case Command.ReportScore:
						PlayGameServices.submitScore ((string)commandArgs[0], (int)commandArgs[1], string.Empty);
						break;
					case Command.ReportAchievement:
						PlayGameServices.unlockAchievement((string)commandArgs[0], true);
						break;
					case Command.ShowLeaderboardUI:
						PlayGameServices.showLeaderboards();
						break;
					case Command.ShowAchievementsUI:
						PlayGameServices.showAchievements();
						break;
					case Command.GPlusShare:
						PlayGameServices.showShareDialog((string)commandArgs[0], (string)commandArgs[1]);
						break;
				}
			}
		}
	}
}
