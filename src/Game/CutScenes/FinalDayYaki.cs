/*
 * Plays a one-time farewell cut-scene once the day's earnings reach the day goal. The waiter first
 * walks to a temporary spot and turns; then a Penny character is spawned and walks in. She says
 * four lines, where each bubble's completion callback starts the next, and then walks back out.
 * Once she is gone, the character is destroyed, a profile flag records that the scene was shown,
 * and completion is raised. If the goal is missed or the flag is already set, the scene is marked
 * skipped and nothing is started.
 */
using System;

using UnityEngine;

using Utils;
using Game.Core;
using Game.Characters;
using Configs;
using Holoville.HOTween;
using Characters;

namespace Game.CutScenes
{
	public class FinalDayYaki : CutSceneBase
	{
		// ------------------------------------------------------------------
		// private  
		
		private static readonly Vector3 PennySpeechPosition = new Vector3(50, 50, 50);

		private LocationLogic locationLogic;
		

		// ------------------------------------------------------------------
		// public
		
		public FinalDayYaki(LocationLogic locationLogic)
		{
			this.locationLogic = locationLogic;

			var dayConfig = ConfigFactory.Instance.GetConfig<DayConfig>(Saves.UserProfile.Current.DayId);
			var goal = dayConfig.Goal;
			// The flag is written only at the very end, in OnPennyWalkedAway, so a scene cut short
			// before then will play again.
			var alreadyCutSceneShown = Saves.UserProfile.Current.GetBool("finalDayYakiCutSceneShown");
			
			if (locationLogic.MoneyEarned >= goal && !alreadyCutSceneShown)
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
			// The handler is attached after the move is issued; it reacts to state changes until
			// the waiter reports Idle.
			locationLogic.Waiter.StateChanged += OnWaiterStateChanged;
		}
		
		
		private void OnWaiterStateChanged(object sender, EventArgs args)
		{
			// State changes other than Idle are ignored, so intermediate states of the walk do not
			// start the scene.
			if (locationLogic.Waiter.State == WaiterLogic.WaiterState.Idle)
			{
				// Unsubscribes so that later idle transitions during normal play do not spawn
				// Penny again.
				locationLogic.Waiter.StateChanged -= OnWaiterStateChanged;
				
				var rotation = Quaternion.AngleAxis(65, Vector3.up);
				var parms = new TweenParms()
					.Prop("rotation", rotation)
					.Ease(EaseType.EaseInOutSine)
					;
				// Turns the waiter 65 degrees about the vertical axis over 0.4 seconds. Penny is
				// attached right away, without waiting for this tween.
				HOTween.To(locationLogic.Waiter.transform, 0.4f, parms);
				
				AttachPenny();
			}
		}
		
		
		private void AttachPenny()
		{
			var gameObject = new GameObject("Penny");
			// The pathfinding Seeker is added before PennyView, because MoveTo plans Penny's walk
			// along a path.
			gameObject.AddComponent<Seeker>();
			// Spawn point; PennyWalkAway sends her back to this same point.
			gameObject.transform.position = new Vector3(200, 0, -15);
			
			pennyView = gameObject.AddComponent<PennyView>();
			pennyView.Setup();
			
			pennyView.WalkingCompleted += OnPennyWalkedIn;
			
			var position = new Vector3(25, 0, 50);
			var rotation = new Vector3(0, 65, 0);
			pennyView.MoveTo(position, rotation);
		}
		
		
		private void OnPennyWalkedIn(object sender, EventArgs args)
		{
			// WalkingCompleted is raised again for the walk away, so this handler must detach or
			// it would restart the speeches.
			pennyView.WalkingCompleted -= OnPennyWalkedIn;
			
			ShowSpeech("Well done! You did great!", PennySpeechPosition, ShowSpeech_2);
		}
		
		
		private void ShowSpeech_2()
		{
			ShowSpeech("More diners will be opening up soon... and you'll be the first to find out when!", PennySpeechPosition, ShowSpeech_3);
		}
		
		
		private void ShowSpeech_3()
		{
			ShowSpeech("Till then, you are welcome to replay - mine, Bruno's or Yaki's diners to earn more crystals and coins.", PennySpeechPosition, ShowSpeech_4);
		}
		
		
		private void ShowSpeech_4()
		{			
			ShowSpeech("Hope to see you again very soon! Bye for now...", PennySpeechPosition, PennyWalkAway);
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
			pennyView.WalkingCompleted -= OnPennyWalkedAway;

			UnityEngine.Object.Destroy(pennyView.gameObject);
			pennyView = null;

			// Recorded after Penny is removed, so the scene counts as shown only when it ran to
			// the end.
			Saves.UserProfile.Current.SetBool("finalDayYakiCutSceneShown", true);
			
			RaiseCompletedEvent();
		}
	}
}
