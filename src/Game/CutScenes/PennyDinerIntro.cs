/*
 * Plays Penny's welcome at the diner the first time only. Its flow matches the other Penny
 * cut-scenes. The waiter steps aside and turns, then Penny spawns and walks in. Four speech
 * bubbles follow, each started by the previous bubble's completion callback. Penny then walks out
 * and is destroyed, the shown flag is saved and completion is raised. With the flag already set,
 * the constructor only marks the scene skipped.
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
	public class PennyDinerIntro : CutSceneBase
	{
		// ------------------------------------------------------------------
		// private
		
		private static readonly Vector3 PennySpeechPosition = new Vector3(50, 50, 50);

		private LocationLogic locationLogic;
		
		// ------------------------------------------------------------------
		// public
		
		public PennyDinerIntro(LocationLogic locationLogic)
		{
			this.locationLogic = locationLogic;

			if (!Saves.UserProfile.Current.GetBool("pennyDinerIntroCutSceneShown"))
			{
				// The whole scene is driven by events from here: waiter idle, Penny arrival, each
				// bubble's close and Penny's departure.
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
			// Only the Idle state continues the scene; other state changes during the walk are
			// ignored.
			if (locationLogic.Waiter.State == WaiterLogic.WaiterState.Idle)
			{
				// Detached so that the waiter's later idle states in normal play do not spawn
				// another Penny.
				locationLogic.Waiter.StateChanged -= OnWaiterStateChanged;
				
				var rotation = Quaternion.AngleAxis(65, Vector3.up);
				
				var parms = new TweenParms()
					.Prop("rotation", rotation)
					.Ease(EaseType.EaseInOutSine)
					;
				// Turns the waiter 65 degrees over 0.4 seconds while Penny starts walking in; the
				// scene does not wait for the turn.
				HOTween.To(locationLogic.Waiter.transform, 0.4f, parms);
				
				AttachPenny();
			}
		}
		
		
		private void AttachPenny()
		{
			var gameObject = new GameObject("Penny");
			// Seeker is added first because MoveTo plans Penny's route with path finding.
			gameObject.AddComponent<Seeker>();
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
			// The same event marks the end of the walk away, so this handler is removed before the
			// speeches start.
			pennyView.WalkingCompleted -= OnPennyWalkedIn;
			
			ShowSpeech("Great to see you here!", PennySpeechPosition, ShowSpeech_2);
		}
		
		
		private void ShowSpeech_2()
		{
			ShowSpeech("It's your first day at my diner - so take it easy. I'm sure you'll do a great job!", PennySpeechPosition, ShowSpeech_3);
		}
		
		
		private void ShowSpeech_3()
		{
			ShowSpeech("Remember - serve your customers and keep them happy.", PennySpeechPosition, ShowSpeech_4);
		}
		
		
		private void ShowSpeech_4()
		{			
			// The last bubble's callback sends Penny away instead of starting another speech.
			ShowSpeech("I’ll see you at the end of the day... with a little surprise. Have fun!", PennySpeechPosition, PennyWalkAway);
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

			// Saved only after the full walk-away, so an interrupted intro will show again next
			// time.
			Saves.UserProfile.Current.SetBool("pennyDinerIntroCutSceneShown", true);
			
			RaiseCompletedEvent();
		}
	}
}
