/*
 * Plays a one-time Penny scene that hands over a present once the location's challenge is complete
 * or absent. The waiter walks aside and turns, and Penny spawns and walks in. Penny says four
 * lines, each started by the previous bubble's completion callback, and then gives the present.
 * After the player presses her, ItemGave triggers a sound and a final line, and then she walks
 * out. On arrival at the exit she is destroyed, the shown flag is saved and completion is raised.
 */
using System;

using UnityEngine;
using Utils;
using Game.Core;
using Game.Characters;

using Characters;
using Configs;
using Holoville.HOTween;
using Sounds;


namespace Game.CutScenes
{
	public class PennyGivingPresent : CutSceneBase
	{
		// ------------------------------------------------------------------
		// private  
		
		private static readonly Vector3 PennySpeechPosition = new Vector3(50, 50, 50);
		
		private LocationLogic locationLogic;			

		
		// ------------------------------------------------------------------
		// public
		
		public PennyGivingPresent(LocationLogic locationLogic)
		{
			this.locationLogic = locationLogic;

			// A missing challenge counts as completed, so such locations play the scene if it has
			// not been shown.
			var challengeCompleted = locationLogic.Challenge == null || locationLogic.Challenge.IsCompleted;
			var cutsceneShown = Saves.UserProfile.Current.GetBool("pennyGivingPresentCutSceneShown");
			
			if (challengeCompleted && !cutsceneShown)
			{
				// Everything after this runs through event handlers and speech callbacks rather
				// than in the constructor.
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
				// Detached on the first Idle state so later idle states in normal play do not
				// restart the scene.
				locationLogic.Waiter.StateChanged -= OnWaiterStateChanged;
				
				var rotation = Quaternion.AngleAxis(65, Vector3.up);
				var parms = new TweenParms()
					.Prop("rotation", rotation)
					.Ease(EaseType.EaseInOutSine)
					;
				// The 0.4-second turn and Penny's walk in start together.
				HOTween.To(locationLogic.Waiter.transform, 0.4f, parms);
				
				AttachPenny();
			}
		}
		
		
		private void AttachPenny()
		{
			var gameObject = new GameObject("Penny");
			// The Seeker component is needed before MoveTo plans Penny's path.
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
			// Detached because the walk away raises WalkingCompleted again and must reach only
			// OnPennyWalkedAway.
			pennyView.WalkingCompleted -= OnPennyWalkedInCompleted;

			ShowSpeech("Awesome! you're really getting a good hang of this!", PennySpeechPosition, ShowSpeech_2);
		}
		
		
		private void ShowSpeech_2()
		{
			ShowSpeech("I'm truly honored to work with you.", PennySpeechPosition, ShowSpeech_3);
		}
		
		
		private void ShowSpeech_3()
		{
			ShowSpeech("You are officially part of the Penguin Diner family!", PennySpeechPosition, ShowSpeech_4);
		}
		
		
		private void ShowSpeech_4()
		{
			ShowSpeech("Here is a little something to show my appreciation...", PennySpeechPosition, PennyGiveItem);
		}
		
		
		private void PennyGiveItem()
		{
			pennyView.ItemGave += OnPennyItemGave;
			// The present appears after a delay and must be pressed before ItemGave is raised.
			pennyView.GiveItem("Prefabs/Props/Present.unity3d");
		}
		
		
		private void OnPennyItemGave(object sender, EventArgs args)
		{
			SoundManager.Instance.PlayFx("SoundFx/pop_up_opens");
			// The final bubble's callback sends Penny away.
			ShowSpeech("Do a great job and have fun!", PennySpeechPosition, PennyWalkAway);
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
			// Ignores the event once Penny has been cleared, so the teardown and flag write happen
			// only once.
			if (pennyView == null)
			{
				return;
			}
			
			pennyView.WalkingCompleted -= OnPennyWalkedAway;
			
			UnityEngine.Object.Destroy(pennyView.gameObject);
			pennyView = null;

			// Written only after the full scene, so an interrupted run plays again.
			Saves.UserProfile.Current.SetBool("pennyGivingPresentCutSceneShown", true);
			RaiseCompletedEvent();
		}
	}
}
