/*
 * Guides the player through one full service cycle of the first customer group, driven by the
 * first customer's state changes and by events on counter place 0. The arrow and idle dots move
 * from the queue head to table 1, to the customer while reading and ordering, to the counter while
 * the food is prepared and picked up, back to the customer, and finally to the table's money.
 * Picking up that money removes every handler, clears the flags and calls Complete.
 */
using System;
using Game.Characters;
using Game.Core;
using Game.LocationItems;
using UnityEngine;

namespace Game.Tutorials
{
	public class TutorialMain : TutorialBase {
		
		private bool firstGroupAdded;
		private ICustomerGroup firstGroup;
		private CustomerLogic firstCustomer;
		private CounterPlaceLogic firstCounterPlace;
		
		
		public TutorialMain(LocationLogic locationLogic) : base(locationLogic) {
			IsActive = true;
		}
		
		public override void CustomerGroupAdded(ICustomerGroup group) {
			if (firstGroupAdded) return;
			firstGroupAdded = true;
			
			firstGroup = group;
			RestrictAddingCustomers = true;
			firstCustomer = firstGroup.Customers[0];
			firstCustomer.ForceBestMood = true;
			firstCustomer.StateChanged += OnCustomerStateChanged;
			
			// Only counter place 0 is watched, so the ready and pickup hints appear only for food
			// at that place.
			firstCounterPlace = LocationLogic.Counter.Places[0];
			
			// show hint and tutorial stuff at the first...
			firstCounterPlace.Ready += OnFoodReady;
			firstCounterPlace.PickedUp += OnFoodPickedUp;
		}
		
		private void OnFoodReady(object sender, EventArgs args) {
			// Replaces the dots shown over the counter during WaitingForFood with an arrow and
			// text.
			HideIdleDots();
			ShowArrow(
				firstCounterPlace.transform.position + new Vector3(0f, 20f, 0f),
				"You can also pick up 2 dishes at a time!"
			);
		}
		
		private void OnFoodPickedUp(object sender, EventArgs args) {
			ShowArrow(
				firstCustomer.transform.position + new Vector3(0f, 40f, 0f)
			);
		}
		
		private void OnCustomerStateChanged(object sender, EventArgs args) {
			switch (firstCustomer.State) {
			case CustomerLogic.CustomerState.WaitingInQueueHead:
				ShowArrow(
					firstCustomer.transform.position + new Vector3(0f, 40f, 0f)
				);
				break;
			case CustomerLogic.CustomerState.WaitingInQueueHeadSelected:
				ShowArrow(
					LocationLogic.TableLayout.Tables[1].transform.position + new Vector3(0f, 30f, 0f)
				);
				break;
			case CustomerLogic.CustomerState.GoingToTable:
				HideArrow();
				break;
			case CustomerLogic.CustomerState.ReadingMenu:
				ShowIdleDots(
					firstCustomer.transform.position + new Vector3(0f, 50f, 0f)
				);
				break;
			case CustomerLogic.CustomerState.WaitingForOrder:
				HideIdleDots();
				ShowArrow(
					firstCustomer.transform.position + new Vector3(0f, 45f, 0f)
				);
				break;
			case CustomerLogic.CustomerState.WaitingForFood:
				HideArrow();
				ShowIdleDots(
					firstCounterPlace.transform.position + new Vector3(0f, 20f, 0f)
				);
				break;
			case CustomerLogic.CustomerState.Eating:
				HideArrow();
				break;
			case CustomerLogic.CustomerState.FinishedEating:
				// The handler goes on the group's table only once eating is finished, and
				// OnMoneyPickedUp removes it through the sender.
				firstCustomer.Group.Table.MoneyPickedUp += OnMoneyPickedUp;
				ShowArrow(
					firstCustomer.Group.Table.transform.position + new Vector3(0f, 30f, 0f)
				);
				break;
			}
		}
		
		protected void OnMoneyPickedUp(object sender, EventArgs args) {
			HideArrow();
			
			(sender as TableLogic).MoneyPickedUp -= OnMoneyPickedUp;
			// Removes every handler added in CustomerGroupAdded, so no further hints appear after
			// completion.
			firstCounterPlace.Ready -= OnFoodReady;
			firstCounterPlace.PickedUp -= OnFoodPickedUp;
			firstCustomer.StateChanged -= OnCustomerStateChanged;
			firstCustomer.ForceBestMood = false;
			RestrictAddingCustomers = false;
			IsActive = false;
			
			Complete();
		}
	}
}
