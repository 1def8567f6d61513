/*
 * Points the player at a fixable location item once play starts, and ends as soon as any fixable
 * item starts being fixed. Customer spawning stays restricted from construction until then.
 */
using System;
using Game.Characters;
using Game.Core;
using Game.LocationItems;
using UnityEngine;

namespace Game.Tutorials
{
	public class TutorialCleanLocationItem : TutorialBase {
		
		public TutorialCleanLocationItem(LocationLogic locationLogic) : base(locationLogic) {
			IsActive = true;
			RestrictAddingCustomers = true;
			locationLogic.StateChanged += OnLocationLogicStateChanged;
		}
		
		private void OnLocationLogicStateChanged(object sender, EventArgs args) {
			if (LocationLogic.State == LocationLogic.GameState.Playing) {
				// Unsubscribing on the first Playing state sets up the arrow only once.
				LocationLogic.StateChanged -= OnLocationLogicStateChanged;

				var fixableItems = LocationLogic.FixableItems;
				var item = fixableItems[0];
				for (var i = 0; i < fixableItems.Count; i++) {
					// Every fixable item is watched, not just the first one the arrow points at,
					// so fixing any of them completes the tutorial.
					fixableItems[i].FixingStarted += OnItemFixingStarted;
				}

				ShowArrow(
					(item as MonoBehaviour).transform.position,
					"Tap puddle to clean it in between serving customers"
				);
			}
		}
		
		private void OnItemFixingStarted(object sender, EventArgs args) {
			var fixableItems = LocationLogic.FixableItems;
			for (var i = 0; i < fixableItems.Count; i++) {
				fixableItems[i].FixingStarted -= OnItemFixingStarted;
			}
			Deactivate();
		}

		private void Deactivate() {
			HideArrow();
			RestrictAddingCustomers = false;
			IsActive = false;
			
			Complete();
		}
	}
}
