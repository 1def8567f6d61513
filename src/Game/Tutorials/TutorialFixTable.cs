/*
 * Once play starts, points at the first table in the layout whose IsFixed is false. The tutorial
 * completes when fixing of that table starts, and customer spawning stays restricted until then.
 */
using System;
using Game.Characters;
using Game.Core;
using Game.LocationItems;
using UnityEngine;

namespace Game.Tutorials
{
	public class TutorialFixTable : TutorialBase {
		
		private TableLogic fixableTable;
		
		public TutorialFixTable(LocationLogic locationLogic) : base(locationLogic) {
			IsActive = true;
			RestrictAddingCustomers = true;
			locationLogic.StateChanged += OnLocationLogicStateChanged;
		}
		
		private void OnLocationLogicStateChanged(object sender, EventArgs args) {
			if (LocationLogic.State == LocationLogic.GameState.Playing) {
				// Unsubscribing on the first Playing state runs the search and the arrow once.
				LocationLogic.StateChanged -= OnLocationLogicStateChanged;
				// find first unfinished table
				foreach (var _table in LocationLogic.TableLayout.Tables) {
					var table = _table.GetComponent<TableLogic>();
					if (!table.IsFixed) {
						fixableTable = table;
						break;
					}
				}
				fixableTable.FixingStarted += OnTableFixingStarted;
				ShowArrow(
					fixableTable.transform.position + new Vector3(0f, 30f, 0f),
					"Tap table to clean it in between serving customers"
				);
			}
		}
		
		private void OnTableFixingStarted(object sender, EventArgs args) {
			// Only the chosen table is watched, so starting to fix a different table does not end
			// the tutorial.
			fixableTable.FixingStarted -= OnTableFixingStarted;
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
