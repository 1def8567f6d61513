/*
 * Adds an animated open and close to a view by scaling its child control named mainContainer with
 * a HOTween tween, between a quarter size and full size. Open and Close both go through Animate,
 * and the tween's completion handler finishes each step. Close notifications and disposal
 * therefore wait until the shrink has ended.
 */
using UnityEngine;
using Holoville.HOTween;

namespace UI
{
	public abstract class UIPopupBase : UIViewFx
	{
		private const string MainContainerName = "mainContainer";
		private static readonly Vector3 MinScale = Vector3.one * 0.25f;
		private const float ScaleAnimationDuration = 0.6f;
		/// <summary>
		/// Stays true for the whole tween, and Open and Close calls made while it is true are
		/// ignored rather than queued.
		/// </summary>
		private bool isAnimating;
		private bool disposeOnClose;
		
		/// <param name="disposeOnClose">If set to <c>true</c> dispose after the popup was closed.</param>
		public UIPopupBase(bool disposeOnClose = true)
		{
			this.disposeOnClose = disposeOnClose;
		}

		public virtual void Open(float delay = 0.0f)
		{
			if (!isAnimating) {
				Animate(true, delay);
			}
		}

		/// <summary>
		/// Replaces the base view's immediate close: the result is stored now, but callbacks,
		/// events and disposal run only after the shrink ends.
		/// </summary>
		public override void Close(CloseResult result)
		{
			if (!isAnimating) {
				CloseResult = result;
				Animate(false, 0.0f);
			}
		}

		private void Animate(bool isOpening, float delay)
		{
			isAnimating = true;
			// Set on both paths so that a closing popup stays on screen while it shrinks.
			IsVisible = true;

			var mainContainer = Find(MainContainerName);
			// Blocks input to the container during the tween, and only the open path turns it back
			// on.
			mainContainer.IsEnabled = false;
			mainContainer.transform.localScale = isOpening ? MinScale : Vector3.one;

			TweenParms parms = new TweenParms()
				.Prop("localScale", isOpening ? Vector3.one : MinScale)
				.Ease(isOpening ? EaseType.EaseOutBack : EaseType.EaseInBack);
			if (isOpening) {
				parms.OnComplete(OnOpenAnimationCompleted);
			}
			else {
				parms.OnComplete(OnCloseAnimationCompleted);
			}
			parms.Delay(delay);
			HOTween.To(mainContainer.transform, ScaleAnimationDuration, parms);
		}

		private void OnOpenAnimationCompleted()
		{
			isAnimating = false;
			Find(MainContainerName).IsEnabled = true;
			OnOpened();
		}

		// To be overriden in specific popup implementations.
		protected virtual void OnOpened()
		{
		}

		private void OnCloseAnimationCompleted()
		{
			isAnimating = false;
			IsVisible = false;

			InvokeCloseCallback();
			RaiseClosedEvent();
			OnClosed();

			// When this is false the root survives, so the same popup can be opened again.
			if (disposeOnClose) {
				Dispose();
			}
		}

		// To be overriden in specific popup implementations.
		protected virtual void OnClosed()
		{
		}
	}
}
