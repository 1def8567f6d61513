/*
 * Base for cut scenes. It owns a CutSceneView for speech bubbles and lets subclasses raise
 * Completed. It also provides TempLocationPlaceLogic, a place that sends any character to one
 * fixed point. Subclasses must set pennyView before calling ShowSpeech, and Dispose releases the
 * speech view.
 */
using System;
using UnityEngine;
using Game.LocationItems;
using Characters;
using global::UI;

namespace Game.CutScenes
{
	public abstract class CutSceneBase : IDisposable
	{
		private CutSceneView uiView;
		protected PennyView pennyView;

		public CutSceneBase()
		{
			uiView = new CutSceneView();
			IsSkipped = false;
		}

		public event EventHandler Completed;

		protected void RaiseCompletedEvent()
		{
			if (this.Completed != null) {
				this.Completed(this, EventArgs.Empty);
			}
		}
		
		protected void ShowSpeech(string text, Vector3 worldPosition, Action completedCallback = null)
		{
			pennyView.Talk();
			uiView.ShowSpeech(text, worldPosition, completedCallback);
		}
		
		protected class TempLocationPlaceLogic : ILocationPlaceLogic
		{
			private Vector3[] positions;
			private Vector3[] directions;
			
			public TempLocationPlaceLogic(Vector3 position, Vector3 direction)
			{
				positions = new Vector3[]{position};
				directions = new Vector3[]{direction};
			}
			
			public Vector3 QueueMarkPosition
			{
				get
				{
					// Returns a fixed point far from the scene origin.
					return new Vector3(10000, 10000, 10000);					
				}
			}

			/// <summary>
			/// Returns the single position and direction from the constructor, whatever the
			/// character; the arrival and leave callbacks do nothing.
			/// </summary>
			public void GetTargets(global::Characters.CharacterLogic characterLogic, out Vector3[] positions, out Vector3[] directions)
			{
				positions = this.positions;
				directions = this.directions;
			}

			public void OnArrived(CharacterLogic characterLogic)
			{ 
			}

			public void OnLeft(CharacterLogic characterLogic)
			{ 
			}
		}

		public bool IsSkipped { get; protected set; }

		#region IDisposable implementation

		public void Dispose()
		{
			uiView.Dispose();
			uiView = null;
		}

		#endregion
	}
}
