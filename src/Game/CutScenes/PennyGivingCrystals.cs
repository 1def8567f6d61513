/*
 * Gives the player the day's challenge reward through a short Penny scene. It plays when the
 * challenge is done, the reward for the current day is unclaimed and the day config defines a
 * challenge. Penny walks in after the waiter steps aside, speaks, and plays a give-item animation.
 * When she reports the item given, a reward popup opens for the configured reward. Closing the
 * popup records the claim and starts the closing lines, and then Penny walks out, is destroyed and
 * completion is raised. The claimed flag is the only thing that stops the scene from repeating.
 */
using System;

using UnityEngine;

using Characters;

using Configs;
using Holoville.HOTween;
using UI;

using Game.Characters;
using Game.Core;

namespace Game.CutScenes
{
	public class PennyGivingCrystals : CutSceneBase
	{
		// ------------------------------------------------------------------
		// private  
		
		private static readonly Vector3 PennySpeechPosition = new Vector3(50, 50, 50);
		
		private LocationLogic locationLogic;	
		/// <summary>
		/// Kept only so the Closed handler can be detached once the popup closes.
		/// </summary>
		private RewardPopup rewardPopup;

		
		// ------------------------------------------------------------------
		// public
		
		public PennyGivingCrystals(LocationLogic locationLogic)
		{
			this.locationLogic = locationLogic;

			// A location with no challenge counts as completed; hasReward still requires a
			// challenge in the day config.
			var challengeCompleted = locationLogic.Challenge == null || locationLogic.Challenge.IsCompleted;
			// Checked per day id, so each day's reward can be claimed once.
			var rewardClaimed = Saves.UserProfile.Current.IsChallengeRewardClaimed(Saves.UserProfile.Current.DayId);
			var hasReward = ConfigFactory.Instance.GetConfig<DayConfig>(Saves.UserProfile.Current.DayId).Challenge != null;
			
			if (challengeCompleted && !rewardClaimed && hasReward)
			{
				MoveWaiter();
			}
			else
			{
				IsSkipped = true;
			}
		}


		// ------------------------------------------------------------------
		// private
		
		private void MoveWaiter()
		{
			var locationPlaceLogic = new TempLocationPlaceLogic(new Vector3(-25, 0, 50), 
			                                                    new Vector3(-20, 0, 50));
			locationLogic.Waiter.GoToLocationPlace(locationPlaceLogic);	
			locationLogic.Waiter.StateChanged += OnWaiterStateChanged;
		}
		
		
		private void OnWaiterStateChanged(object sender, EventArgs args)
		{
			if (locationLogic.Waiter.State == WaiterLogic.WaiterState.Idle)
			{
				// Detached on the first Idle state so the scene is not restarted by later idle
				// states.
				locationLogic.Waiter.StateChanged -= OnWaiterStateChanged;
				
				var rotation = Quaternion.AngleAxis(65, Vector3.up);
				var parms = new TweenParms()
					.Prop("rotation", rotation)
					.Ease(EaseType.EaseInOutSine)
					;
				// The waiter's 0.4-second turn runs at the same time as Penny's walk in.
				HOTween.To(locationLogic.Waiter.transform, 0.4f, parms);
				
				AttachPenny();
			}
		}
		
		
		private void AttachPenny()
		{
			var gameObject = new GameObject("Penny");
			// Seeker is added before PennyView so MoveTo can plan a path.
			gameObject.AddComponent<Seeker>();
			gameObject.transform.position = new Vector3(200, 0, -15);
			
			pennyView = gameObject.AddComponent<PennyView>();
			pennyView.Setup();
			
			pennyView.WalkingCompleted += OnPennyWalkedInCompleted;
			
			var position = new Vector3(25, 0, 50);
			var rotation = new Vector3(0, 65, 0);
			pennyView.MoveTo(position, rotation);
		}
		
		
		private void OnPennyWalkedInCompleted(object sender, EventArgs args)
		{
			// Removed here because the walk away raises the same event and has its own handler.
			pennyView.WalkingCompleted -= OnPennyWalkedInCompleted;
			
			ShowSpeech("Well done! You did very well.", PennySpeechPosition, ShowSpeech_2);
		}
		
		
		private void ShowSpeech_2()
		{
			ShowSpeech("Here you go - a little gift from me as promised...", PennySpeechPosition, PennyGiveItem);
		}
		
		
		private void PennyGiveItem()
		{
			// ItemGave fires only after the player presses Penny while she holds the present.
			pennyView.ItemGave += OnPennyItemGave;
			pennyView.GiveItem("Prefabs/Props/Present.unity3d");
		}
		
		
		private void OnPennyItemGave(object sender, EventArgs args)
		{
			var challengeConfig = ConfigFactory.Instance.GetConfig<DayConfig>(Saves.UserProfile.Current.DayId).Challenge;
			// The popup itself is not stored beyond this field; OnRewardPopupClosed continues the
			// scene.
			rewardPopup = new RewardPopup(challengeConfig.RewardId);
			rewardPopup.Closed += OnRewardPopupClosed;
		}
		
		
		private void OnRewardPopupClosed(object sender, EventArgs args)
		{
			// The claim is saved as soon as the popup closes, before the remaining speeches.
			// Leaving the scene after this point does not offer the reward again.
			Saves.UserProfile.Current.SetChallengeRewardClaimed(Saves.UserProfile.Current.DayId);

			rewardPopup.Closed -= OnRewardPopupClosed;
			rewardPopup = null;

			// Continues the speech chain; the last bubble's callback starts the walk away.
			ShowSpeech("Crystals are very precious so use them wisely!", PennySpeechPosition, ShowSpeech_3);
		}
		
		
		private void ShowSpeech_3()
		{
			ShowSpeech("You can get anything you like from the shop with them.", PennySpeechPosition, ShowSpeech_4);
		}
		
		
		private void ShowSpeech_4()
		{			
			ShowSpeech("I'd better be going. See you tomorrow!", PennySpeechPosition, PennyWalkAway);
		}
		
		
		private void PennyWalkAway()
		{
			pennyView.WalkingCompleted += OnPennyWalkedAway;
			
			var position = new Vector3(200, 0, -15);
			var rotation = new Vector3(0, 90, 0);
			pennyView.MoveTo(position, rotation);
		}
		
		
		private void OnPennyWalkedAway(object sender, EventArgs args)
		{
			// Returns when Penny has already been cleared, so a further WalkingCompleted event
			// does nothing.
			if (pennyView == null)
			{
				return;
			}
			
			pennyView.WalkingCompleted -= OnPennyWalkedAway;

			UnityEngine.Object.Destroy(pennyView.gameObject);
			pennyView = null;
			// No shown flag is written here; repeats are prevented by the claimed reward saved
			// earlier.
			RaiseCompletedEvent();
		}
	}
}
