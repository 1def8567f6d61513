/*
 * Base for scripted tutorials on a location. It owns a TutorialUI for the arrow, hint text and
 * idle dots, and it exposes flags that subclasses raise and clear to steer customer spawning.
 * Subclasses call Complete when their step is done; Complete hides the UI, shows the next hint and
 * marks the tutorial shown for the current day.
 */
using System;
using Game.Characters;
using Game.Core;
using Saves;
using UnityEngine;

namespace Game.Tutorials {
	public abstract class TutorialBase : IDisposable {
		
		private TutorialUI tutorialUI;
		
		
		public TutorialBase(LocationLogic locationLogic) {
			LocationLogic = locationLogic;
			LocationView = locationLogic.GetComponent<LocationView>();
			tutorialUI = new TutorialUI();
		}
		
		/// <summary>
		/// Called for each new customer group. The base does nothing here, and subclasses override
		/// it to latch onto the first group.
		/// </summary>
		public virtual void CustomerGroupAdded(ICustomerGroup group) {
			
		}
		
		// arrow
		
		public void ShowArrow(Vector3 worldPosition) {
			ShowArrow(worldPosition, null);
		}
		
		public void ShowArrow(Vector3 worldPosition, string text) {
			// The sound plays on every call, including repeated arrows within one tutorial.
			Sounds.SoundManager.Instance.PlayFx("SoundFx/tutorial_arrow");
			tutorialUI.ShowArrow(worldPosition, text);
		}
		
		public void HideArrow() {
			tutorialUI.HideArrow();
		}
		
		// dots
		
		public void ShowIdleDots(Vector3 worldPosition) {
			tutorialUI.ShowIdleDots(worldPosition);
		}
		
		public void HideIdleDots() {
			tutorialUI.HideIdleDots();
		}
		
		protected void Complete() {
			tutorialUI.IsVisible = tutorialUI.IsEnabled = false;
			// The first completion shows the challenge bar hint and stores the flag in the
			// profile. Every later completion shows both booster hints instead.
			if (!UserProfile.Current.GetBool("isChallengeBarHintShown")) {
				LocationView.UIView.ShowChallengeBarHint();
				UserProfile.Current.SetBool("isChallengeBarHintShown", true);
			}
			else {
				LocationView.UIView.ShowActivatableBoosterHint();
				LocationView.UIView.ShowPermanentBoosterHint();
			}
			UserProfile.Current.SetTutorialShown(UserProfile.Current.DayId);
		}
		
		public void Dispose() {
			tutorialUI.Dispose();
		}
		
		// props
		
		public bool IsActive { get; protected set; }
		public bool RestrictAddingCustomers { get; protected set; }
		public bool ForceCoupleCustomers { get; protected set; }
		public bool ForcePartyCustomers { get; protected set; }
		
		public LocationLogic LocationLogic { get; private set; }
		public LocationView LocationView { get; private set; }
	}
}
