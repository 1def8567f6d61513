/*
 * Standard scene transition: fades a new SceneTransitionUI in over half a second and raises Ready;
 * Continue then fades it out, disposes the UI and raises Completed.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using UI;

namespace Scenes
{
	public class SceneTransition : SceneTransitionBase
	{
		private const float InDuration  = 0.5f;
		private const float OutDuration = 0.5f;

		private SceneTransitionUI ui;
		private bool ready;


		public SceneTransition()
		{
			ui = new SceneTransitionUI();
			ui.Root.Opacity = 0;
			ui.Root.BringToFront();

			TweenParms parms = new TweenParms()
				.Prop("Opacity", 1)
				.OnComplete(OnReady)
				.AutoKill(true);
			
			HOTween.To(ui.Root, InDuration, parms);
		}

		private void OnReady()
		{
			ready = true;
			RaiseReadyEvent();
		}

		public override void Continue()
		{
			// Calls made before Ready are ignored silently, so no fade-out or Completed follows
			// them.
			if (ready)
			{
				TweenParms parms = new TweenParms()
					.Prop("Opacity", 0)
					.OnComplete(OnCompleted)
					.AutoKill(true);

				HOTween.To(ui.Root, OutDuration, parms);
			}
		}

		private void OnCompleted()
		{
			ui.Dispose();
			RaiseCompletedEvent();
		}
	}
}
