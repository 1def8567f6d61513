/*
 * Forces couple groups and guides the first group to arrive. An arrow goes over the queue head,
 * then over the table at index 4 with text, and the tutorial ends when the first customer reads
 * the menu. The group keeps best mood and spawning stays restricted meanwhile; Deactivate clears
 * these flags and calls Complete.
 */
using System;
using Game.Characters;
using Game.Core;
using Game.LocationItems;
using UnityEngine;

namespace Game.Tutorials
{
	public class TutorialCouple : TutorialBase {
		
		private bool firstGroupAdded;
		private ICustomerGroup firstGroup;
		private CustomerLogic firstCustomer;
		private GameObject decoratedTable;
		
		public TutorialCouple(LocationLogic locationLogic) : base(locationLogic) {
			IsActive = true;
			ForceCoupleCustomers = true;
		}
		
		public override void CustomerGroupAdded(ICustomerGroup group) {
			// The latch tracks only the first group, so later groups are ignored.
			if (firstGroupAdded) return;
			firstGroupAdded = true;
			RestrictAddingCustomers = true;
			
			firstGroup = group;
			firstCustomer = firstGroup.Customers[0];
			firstCustomer.StateChanged += OnCustomerStateChanged;
			foreach (var customer in group.Customers)
				customer.ForceBestMood = true;
			
			// find the only decorated table
			decoratedTable = LocationLogic.TableLayout.Tables[4];
		}
		
		private void OnCustomerStateChanged(object sender, EventArgs args) {
			// Only the first customer's state is watched, and states not listed leave the current
			// arrow in place.
			switch (firstCustomer.State) {
			case CustomerLogic.CustomerState.WaitingInQueueHead:
				ShowArrow(firstCustomer.transform.position + new Vector3(0f, 40f, 0f));
				break;
			case CustomerLogic.CustomerState.WaitingInQueueHeadSelected:
				ShowArrow(
					decoratedTable.transform.position + new Vector3(0f, 30f, 0f),
					"Seat couples at the \"Love table\" for big tips!"
				);
				break;
			case CustomerLogic.CustomerState.ReadingMenu:
				Deactivate();
				break;
			}
		}
		
		private void Deactivate() {
			HideArrow();
			// Best mood is cleared on every member of the group, matching how it was set.
			firstCustomer.StateChanged -= OnCustomerStateChanged;
			RestrictAddingCustomers = false;
			ForceCoupleCustomers = false;
			foreach (var customer in firstGroup.Customers)
				customer.ForceBestMood = false;
			IsActive = false;
			
			Complete();
		}
	}
}
