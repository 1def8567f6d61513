/*
 * Forces party groups and guides the first one to arrive. An arrow goes over the queue head, then
 * over the first table whose TableLogic reports IsParty, with text, and the tutorial ends when the
 * first customer starts reading the menu. The first customer keeps best mood and spawning stays
 * restricted meanwhile; Deactivate clears these and calls Complete.
 */
using System;
using Game.Characters;
using Game.Core;
using Game.LocationItems;
using UnityEngine;

namespace Game.Tutorials
{
	public class TutorialParty : TutorialBase {
		
		private bool firstGroupAdded;
		private ICustomerGroup firstGroup;
		private CustomerLogic firstCustomer;
		private GameObject partyTable;
		
		public TutorialParty(LocationLogic locationLogic) : base(locationLogic) {
			IsActive = true;
			ForcePartyCustomers = true;
		}
		
		public override void CustomerGroupAdded(ICustomerGroup group) {
			if (firstGroupAdded) return;
			firstGroupAdded = true;
			RestrictAddingCustomers = true;
			
			firstGroup = group;
			firstCustomer = firstGroup.Customers[0];
			firstCustomer.StateChanged += OnCustomerStateChanged;
			firstCustomer.ForceBestMood = true;
			
			// find only party table
			foreach (var _table in LocationLogic.TableLayout.Tables) {
				var table = _table.GetComponent<TableLogic>();
				// The layout is scanned in order and the first party table found is kept.
				if (table.IsParty) {
					partyTable = _table;
					break;
				}
			}
		}
		
		private void OnCustomerStateChanged(object sender, EventArgs args) {
			// ReadingMenu ends the tutorial, and other states not listed keep the current arrow.
			switch (firstCustomer.State) {
			case CustomerLogic.CustomerState.WaitingInQueueHead:
				ShowArrow(firstCustomer.transform.position + new Vector3(0f, 40f, 0f));
				break;
			case CustomerLogic.CustomerState.WaitingInQueueHeadSelected:
				ShowArrow(
					partyTable.transform.position + new Vector3(0f, 30f, 0f),
					"Seat party penguins at the \"Party table\" to complete the challenge!"
				);
				break;
			case CustomerLogic.CustomerState.ReadingMenu:
				Deactivate();
				break;
			}
		}
		
		private void Deactivate() {
			HideArrow();
			firstCustomer.StateChanged -= OnCustomerStateChanged;
			firstCustomer.ForceBestMood = false;
			RestrictAddingCustomers = false;
			ForcePartyCustomers = false;
			IsActive = false;
			
			Complete();
		}
	}
}
