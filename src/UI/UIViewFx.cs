using System;
using UnityEngine;
using System.Collections.Generic;
using Assets;
using Configs;
using Gfx;
using Localization;
using Saves;
using Sounds;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;


namespace UI
{
	/// <summary>
	/// Base class for views that use standard effects.
	/// </summary>
	public class UIViewFx : UIView
	{
		// Animations durations
		public const float FundsCountDuration = 1.5f;
		public const float ScaleBumpInDuration = 0.1f;
		public const float ScaleBumpOutDuration = 0.25f;
		public const float PulseDuration = 0.8f;
		public const float ScaleDuration = 0.4f;
		
		// Used for FundsUpdate animations
		private float coinAmountCounter;
		private float crystalAmountCounter;
		
		// Scale animation constants
		private readonly Vector3 ScaleBumpGrow = new Vector3(1.07f, 1.07f, 1.07f);
		private readonly Vector3 ScalePulseGrow = new Vector3(1.14f, 1.14f, 1.14f);

		// Funds count labels.
		private dfLabel coinAmountLabel;
		private dfLabel crystalAmountLabel;

		// All tweens we're currently running:
		private Dictionary<dfControl, ABSTweenComponent> moveTweens = new Dictionary<dfControl, ABSTweenComponent>();
		private Dictionary<dfControl, ABSTweenComponent> scaleTweens = new Dictionary<dfControl, ABSTweenComponent>();
		private Dictionary<dfControl, ABSTweenComponent> colorTweens = new Dictionary<dfControl, ABSTweenComponent>();
		private Dictionary<dfControl, ABSTweenComponent> miscTweens = new Dictionary<dfControl, ABSTweenComponent>();

		// If true, FundsChange fX are suspended, that is label.Text is not updated 
		// until the suspension is lifted.
		private bool isFundsChangeSuspended;
		
		#region FX
		
		/// <summary>
		/// Scrolls given label horizontaly if its text doesn't fit on container's area.
		/// Otherwise this method just aligns labele in the center of the container.
		/// </summary>
		/// @param label Label to scroll.
		/// @param labelContainer Scrolling area for the label.
		protected void ScrollLabel(dfLabel label, dfControl labelContainer)
		{
			// Resets x first so a label whose text changed starts from a known place, whether it
			// now scrolls or is centered.
			label.RelativePosition = new Vector2(0, label.RelativePosition.y);
			if (label.Text != string.Empty && label.Width > labelContainer.Width)
			{
				// Loop time grows with container width plus twice the label width. A 200-wide
				// container and a 300-wide label on a 1000-wide classified screen give 800 / 1000
				// * 6 = 4.8 s per pass.
				var totalWidth = labelContainer.Width + label.Width * 2;
				var moveDuration = totalWidth / AssetClassificationUtil.ClassifiedScreenWidth * 6;

				// Starts just past the container's right edge and runs linearly until the label's
				// right edge passes x = 0, then restarts, looping with no practical end.
				label.RelativePosition = new Vector2(labelContainer.Width, label.RelativePosition.y);
				var moveTo = new Vector3(-label.Width, label.RelativePosition.y);
				var moveParms = new TweenParms().Prop("RelativePosition", moveTo).Loops(int.MaxValue, LoopType.Restart).Ease(EaseType.Linear);
				var tween = HOTween.To(label, moveDuration, moveParms);
				// Any earlier move tween on this label is killed, so calling again restarts the
				// scroll rather than stacking two.
				AddTween(label, tween, moveTweens);
			}
			else
			{
				KillTweens(label, moveTweens);
				// Labels that fit completely in the container's area are just horizontally aligned in the container's center.
				var moveTo = new Vector3((labelContainer.Width - label.Width) / 2, label.RelativePosition.y, 0);
				label.RelativePosition = moveTo;
			}
		}

		/// <summary>
		/// Moves control to a new position with a given parameters.
		/// </summary>
		/// @param control
		/// @param toPosition
		/// @param duration Control will be moved for the given duration. If no duration is provided
		/// it will be computed based on movement length.
		/// @param delay
		/// @param ease
		/// @param completedCallback
		protected void MoveControl(dfControl control, Vector3 toPosition, float? duration = null, float delay = 0, EaseType ease = EaseType.Linear,
			TweenDelegate.TweenCallback completedCallback = null)
		{
			var parms = new TweenParms().Prop("RelativePosition", toPosition).Ease(ease);
			
			// Only positive delays are applied; zero or negative starts at once.
			if (delay > 0)
			{
				parms.Delay(delay);
			}
			if (completedCallback != null)
			{
				parms.OnComplete(completedCallback);
			}

			if (duration == null)
			{
				// Automatically compute movement duration based on it's length.
				var screenWidth = AssetClassificationUtil.ClassifiedScreenWidth;
				// Distance over screen width times 2, never under 0.5 s. A 300-pixel move on a
				// 1200-wide screen gives 0.5 s, and a full screen width takes 2 s.
				duration = Mathf.Max(.5f, (control.RelativePosition - toPosition).magnitude / screenWidth * 2);
			}

			var tween = HOTween.To(control, duration.Value, parms);
			AddTween(control, tween, moveTweens);
		}

		/// <summary>
		/// Moves control from one of the sides and makes it centered at the target position.
		/// </summary>
		protected void MoveControlOnScreen(dfControl control, MoveDirection direction, float delay = 0f,
			TweenDelegate.TweenCallback completedCallback = null)
		{
			// The current position is the destination, so the control must already sit at its
			// final spot when this is called.
			var toPosition = control.RelativePosition;
			var fromPosition = control.RelativePosition;
			switch (direction)
			{
			// Direction is the way of travel: moving right starts off the left edge. The 1.2 and
			// 0.2 factors leave a fifth of the control's size between it and the screen edge.
			case MoveDirection.Right: fromPosition.x = -control.Width * 1.2f; break;
			case MoveDirection.Left: fromPosition.x = AssetClassificationUtil.ClassifiedScreenWidth + control.Width * 0.2f; break;
			case MoveDirection.Down: fromPosition.y = -control.Height * 1.2f; break;
			case MoveDirection.Up: fromPosition.y = AssetClassificationUtil.ClassifiedScreenHeight + control.Height * 0.2f; break;
			}
			control.RelativePosition = fromPosition;
			MoveControl(control, toPosition, null, delay, EaseType.EaseOutBack, completedCallback);
		}

		protected void MoveControlOffScreen(dfControl control, MoveDirection direction, float delay = 0f,
			TweenDelegate.TweenCallback completedCallback = null)
		{
			// Mirrors MoveControlOnScreen. The control stays off screen afterwards; its old
			// position is not kept.
			var toPosition = control.RelativePosition;
			switch (direction)
			{
			case MoveDirection.Right: toPosition.x = AssetClassificationUtil.ClassifiedScreenWidth + control.Width * 0.2f; break;
			case MoveDirection.Left: toPosition.x = -control.Width * 1.2f; break;
			case MoveDirection.Down: toPosition.y = AssetClassificationUtil.ClassifiedScreenHeight + control.Height * 0.2f; break;
			case MoveDirection.Up: toPosition.y = -control.Height * 1.2f; break;
			}
			MoveControl(control, toPosition, null, delay, EaseType.EaseInBack, completedCallback);
		}

		/// <summary>
		/// Scales control's transform from zero scale to scale that was set in the editor
		/// using standard easier.
		/// </summary>
		/// @param control
		/// @param completedCallback Callback that will be called after scale completes.
		protected void ScaleInControl(dfControl control, float delay = 0, TweenDelegate.TweenCallback completedCallback = null)
		{
			// The current scale becomes the target, so call this only when the control is at its
			// resting scale.
			var origScale = control.transform.localScale;
			control.transform.localScale = Vector3.zero;
			ScaleControl(control, origScale, EaseType.EaseOutBack, delay, completedCallback);
		}

		protected void ScaleOutControl(dfControl control, float delay = 0, TweenDelegate.TweenCallback completedCallback = null)
		{
			// Ends at zero scale; the control stays collapsed until scaled in again.
			ScaleControl(control, Vector3.zero, EaseType.EaseInBack, delay, completedCallback);
		}

		private void ScaleControl(dfControl control, Vector3 toScale, EaseType ease, float delay, TweenDelegate.TweenCallback completedCallback)
		{
			var parms = new TweenParms().Prop("localScale", toScale).Ease(ease);

			if (delay > 0)
			{
				parms.Delay(delay);
			}
			if (completedCallback != null)
			{
				parms.OnComplete(completedCallback);
			}

			// Pivot at the center so the scale grows and shrinks around the control's middle.
			control.Pivot = dfPivotPoint.MiddleCenter;
			var tween = HOTween.To(control.transform, ScaleDuration, parms);
			AddTween(control, tween, scaleTweens);
		}

		/// <summary>
		/// Bump scaling animation.
		/// </summary>
		protected void ScaleBumpControl(dfControl control)
		{
			// Up to 1.07 in 0.1 s, then back to exactly 1 in 0.25 s, 0.35 s in all. The sequence
			// ends at one whatever the control's earlier scale was.
			var tweenIn = new TweenParms().Prop("localScale", ScaleBumpGrow).Ease(EaseType.EaseInCubic);
			var tweenOut = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic);
			var tweeners = new Sequence(new SequenceParms());

			tweeners.Append(HOTween.To(control.transform, ScaleBumpInDuration, tweenIn));
			tweeners.Append(HOTween.To(control.transform, ScaleBumpOutDuration, tweenOut));
			tweeners.Play();

			control.Pivot = dfPivotPoint.MiddleCenter;
			// Reset to 1 so a bump fired during another bump starts from rest instead of
			// compounding.
			control.transform.localScale = Vector3.one;
			AddTween(control, tweeners, scaleTweens);
		}
		
		/// <summary>
		/// Creates starburst effect at the given control position.
		/// Starburst particle will be spawned on the screen plane, i.e. if the control
		/// is not visible on screen it won't be seen.
		/// </summary>
		protected ParticleSystem CreateStarBurst(dfControl control, dfPivotPoint pivot = dfPivotPoint.MiddleCenter,
			int? particleCount = null)
		{
			// Compute world point using distance so that the particle will be visible on the screen plane.
			var unitToPixelRatio = 120; // 1 unit is likely to be 120 pixels, depends on the zoom and stuff
			// At this depth half the view height spans 120 world units, since tan(fov/2) = 120 /
			// distance. A 60 degree field of view gives about 120 / 0.577 ≈ 208.
			var particleDistance = unitToPixelRatio / Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
			var screenRect = control.GetScreenRect();
			Vector3 pos;
			switch (pivot)
			{
			// Top and bottom pivots are treated like the middle: only the horizontal side is used,
			// and y is always the rect's vertical center.
			case dfPivotPoint.TopLeft:
			case dfPivotPoint.MiddleLeft:
			case dfPivotPoint.BottomLeft:
					pos = UIManager.GUIPointToWorld(new Vector3(screenRect.xMin, screenRect.center.y, particleDistance));
					break;
			case dfPivotPoint.TopRight:
			case dfPivotPoint.MiddleRight:
			case dfPivotPoint.BottomRight:
					pos = UIManager.GUIPointToWorld(new Vector3(screenRect.xMax, screenRect.center.y, particleDistance));
					break;
			default:
					pos = UIManager.GUIPointToWorld(new Vector3(screenRect.center.x, screenRect.center.y, particleDistance));
					break;
			}	

			// A null count falls back to the quality setting's large burst size.
			return GfxManager.Instance.CreateStarBurstParticle(pos, 
			                                                   particleCount ?? App.AppQualityOptions.LargeStarBurstParticleCount);
		}

		/// <summary>
		/// Runs "heartbeat" animation on the given control.
		/// </summary>
		protected void PulseControl(dfControl control)
		{
			control.Pivot = dfPivotPoint.MiddleCenter;
			// Yoyo runs 0.8 s up to 1.14 and 0.8 s back, a 1.6 s beat that repeats with no
			// practical end.
			var parms = new TweenParms().Prop("localScale", ScalePulseGrow).Ease(EaseType.EaseInOutSine)
				.Loops(int.MaxValue, LoopType.Yoyo);
			var tween = HOTween.To(control.transform, PulseDuration, parms);
			AddTween(control, tween, scaleTweens);
		}

		/// <summary>
		/// Opacity fade in + scale in control.
		/// </summary>
		protected void ScaleOpacityInControl(dfControl control)
		{
			control.Opacity = 0;
			control.transform.localScale = Vector3.one * 2;
			control.Pivot = dfPivotPoint.MiddleCenter;

			// Opacity and scale go into separate dictionaries so adding one does not kill the
			// other. The fade takes 0.2 s; the shrink from 2 to 1 takes 0.5 s.
			var opacityTween = new TweenParms().Prop("Opacity", 1).Ease(EaseType.EaseInCubic);
			var tween = HOTween.To(control, 0.2f, opacityTween);
			AddTween(control, tween, colorTweens);

			var parms = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic);
			var scaleTween = HOTween.To(control.transform, 0.5f, parms);
			AddTween(control, scaleTween, scaleTweens);
		}

		/// <summary>
		/// Rotates given control.
		/// </summary>
		protected void RotateControl(dfControl control)
		{	
			control.Pivot = dfPivotPoint.MiddleCenter;

			// One 359 degree turn every 10 s, repeating.
			var rotationPlugin = new PlugQuaternion(
				Quaternion.AngleAxis(359.0f, Vector3.forward), EaseType.Linear, false).Beyond360();

			var rotation = new TweenParms().Prop("localRotation", rotationPlugin)
				.Loops(int.MaxValue);
			var tween = HOTween.To(control.transform, 10, rotation);
			// Stored with move tweens, so a later MoveControl on the same control stops the
			// rotation, and the reverse.
			AddTween(control, tween, moveTweens);
		}

		#endregion
		
		#region Animations management
		
		private void AddTween(dfControl control, ABSTweenComponent tween, Dictionary<dfControl, ABSTweenComponent> tweens)
		{
			// At most one tween per control in each category; a new one kills the old.
			KillTweens(control, tweens);
			tweens[control] = tween;
		}

		private void KillTweens(dfControl control, Dictionary<dfControl, ABSTweenComponent> tweens)
		{
			if (tweens.ContainsKey(control))
			{
				tweens[control].Kill();
				tweens.Remove(control);
			}
		}

		private void KillTweens(Dictionary<dfControl, ABSTweenComponent> tweens)
		{
			if (tweens.Count > 0)
			{
				foreach (var tween in tweens)
				{
					tween.Value.Kill();
				}
				// Cleared after the loop, since removing entries during foreach would throw.
				tweens.Clear();
			}
		}
		
		/// <summary>
		/// Kills all tweens currently running on a given control.
		/// </summary>
		protected void KillTweens(dfControl control)
		{
			KillTweens(control, moveTweens);
			KillTweens(control, scaleTweens);
			KillTweens(control, colorTweens);
			KillTweens(control, miscTweens);
		}
		
		private void KillTweens()
		{
			KillTweens(moveTweens);
			KillTweens(scaleTweens);
			KillTweens(colorTweens);
			KillTweens(miscTweens);
		}
		
		#endregion
		
		/// <summary>
		/// Creates message popup telling that there're no enough coins to perfom an action.
		/// </summary>
		/// @param closeCallback
		protected UIView ShowNotEnoughCoinsMessage(Action<CloseResult> closeCallback)
		{
			SoundManager.Instance.PlayFx("SoundFx/ding_not_enough_crystals", false);
			var text = LocalizationManager.String("not_enough_coins_message");
			return AddChild(new UIMessagePopup(text, UIMessagePopup.MessageButtons.OKCancel).SetCloseCallback(closeCallback));
		}

		/// <summary>
		/// Creates message popup telling that there're no enough crystals to perfom an action.
		/// </summary>
		/// @param closeCallback
		protected UIView ShowNotEnoughCrystalsMessage(Action<CloseResult> closeCallback)
		{
			SoundManager.Instance.PlayFx("SoundFx/ding_not_enough_crystals", false);
			var text = LocalizationManager.String("not_enough_crystals_message");
			return AddChild(new UIMessagePopup(text, UIMessagePopup.MessageButtons.OKCancel).SetCloseCallback(closeCallback));
		}

		/// <summary>
		/// Subscribes to the coin amount funds modification (spending, buying, etc).
		/// It will update given labels w ticking animations if their Text value is set.
		/// The provided label properties will be modified. Only one label of each type can be subscribed at a time.
		/// </summary>
		protected void SubscribeToFundsChange(dfLabel coinAmountLabel, dfLabel crystalAmountLabel)
		{
			// A slot that already holds a label can't take another; call
			// UnsubscribeFromFundsChange first. Passing null for a slot is always allowed.
			if (this.coinAmountLabel != null && coinAmountLabel != null || 
					this.crystalAmountLabel != null && crystalAmountLabel != null)
			{
				throw new ArgumentException("Already subscribed to funds change.");
			}

			this.coinAmountLabel = coinAmountLabel;
			this.crystalAmountLabel = crystalAmountLabel;

			var profile = UserProfile.Current;
			// Counters start at the current amounts so the first change ticks from the shown
			// value, not from zero.
			coinAmountCounter = profile.CoinAmount;
			crystalAmountCounter = profile.CrystalAmount;

			if (coinAmountLabel != null)
			{
				coinAmountLabel.Text = profile.CoinAmount.ToString();
				profile.CoinAmountChanged += OnCoinAmountChanged;
			}
			if (crystalAmountLabel != null)
			{
				crystalAmountLabel.Text = profile.CrystalAmount.ToString();
				profile.CrystalAmountChanged += OnCrystalAmountChanged;
			}
		}

		/// <summary>
		/// Unsubscribes from funds change if it was subscribed.
		/// </summary>
		protected void UnsubscribeFromFundsChange()
		{
			if (coinAmountLabel != null)
			{
				UserProfile.Current.CoinAmountChanged -= OnCoinAmountChanged;
				coinAmountLabel = null;
			}
			if (crystalAmountLabel != null)
			{
				UserProfile.Current.CrystalAmountChanged -= OnCrystalAmountChanged;
				crystalAmountLabel = null;
			}
		}

		private void OnCoinAmountChanged(object sender, EventArgs e)
		{
			// While suspended, changes only build up in the profile. Lifting the suspension runs
			// one tween straight to the final amount.
			if (!IsFundsChangeSuspended)
			{
				UpdateCoinAmount();
			}
		}

		private void OnCrystalAmountChanged(object sender, EventArgs e)
		{
			if (!IsFundsChangeSuspended)
			{
				UpdateCrystalAmount();
			}
		}
		
		private void UpdateCoinAmount()
		{
			// Only the whole part of the float counter counts as shown; nothing runs when it
			// already matches the profile.
			if (coinAmountLabel == null || Mathf.FloorToInt(coinAmountCounter) == UserProfile.Current.CoinAmount)
			{
				return;
			}
			// HOTween finds the property by this name, so renaming CoinAmountCounter needs this
			// string changed too.
			var parms = new TweenParms().Prop("CoinAmountCounter", UserProfile.Current.CoinAmount).Ease(EaseType.Linear)
					.OnComplete(CreateCoinAmountLabelStarBurst);
			var tween = HOTween.To(this, FundsCountDuration, parms);
			AddTween(coinAmountLabel, tween, miscTweens);

			// Read before the tween advances, so this is the full change. Spending gives a
			// negative value and plays no adding sound.
			PlayFundsUpdateSound(UserProfile.Current.CoinAmount - CoinAmountCounter);
		}
		
		private void UpdateCrystalAmount()
		{
			if (crystalAmountLabel == null || Mathf.FloorToInt(crystalAmountCounter) == UserProfile.Current.CrystalAmount)
			{
				return;
			}
			var parms = new TweenParms().Prop("CrystalAmountCounter", UserProfile.Current.CrystalAmount).Ease(EaseType.Linear)
					.OnComplete(CreateCrystalAmountLabelStarBurst);
			var tween = HOTween.To(this, FundsCountDuration, parms);
			AddTween(crystalAmountLabel, tween, miscTweens);

			PlayFundsUpdateSound(UserProfile.Current.CrystalAmount - CrystalAmountCounter);
		}
		
		private void PlayFundsUpdateSound(float diff)
		{
			if (diff > 0)
			{
				// A gain of 5 or more plays the "many" sound; 1 to 4 plays the "few" one.
				var name = diff >= 5 ? "SoundFx/crystals_adding_many" : "SoundFx/crystals_adding_few";
				SoundManager.Instance.PlayFx(name, false);
			}
		}
		
		private void CreateCoinAmountLabelStarBurst()
		{
			SoundManager.Instance.PlayFx("SoundFx/magical_ching", false);
			CreateStarBurst(coinAmountLabel);
		}
		
		private void CreateCrystalAmountLabelStarBurst()
		{
			SoundManager.Instance.PlayFx("SoundFx/magical_ching", false);
			CreateStarBurst(crystalAmountLabel);
		}
		
		#region Properties
		
		// Used for value animation.
		public float CoinAmountCounter 
		{
			get { return coinAmountCounter; }
			set 
			{
				// Stores the value only when its whole part changes, so each whole-number step
				// updates the label and plays the tick once. The label must be set whenever the
				// tween runs.
				if (Mathf.FloorToInt(coinAmountCounter) != Mathf.FloorToInt(value))
				{
					coinAmountCounter = value;
					coinAmountLabel.Text = Mathf.FloorToInt(coinAmountCounter).ToString();
					SoundManager.Instance.PlayFxSingle("SoundFx/decrease_value");
				}
			}
		}
		
		// Used for value animation.
		public float CrystalAmountCounter 
		{
			get { return crystalAmountCounter; }
			set 
			{
				if (Mathf.FloorToInt(crystalAmountCounter) != Mathf.FloorToInt(value))
				{
					crystalAmountCounter = value;
					crystalAmountLabel.Text = Mathf.FloorToInt(crystalAmountCounter).ToString();
					SoundManager.Instance.PlayFxSingle("SoundFx/decrease_value");
				}
			}
		}

		/// <summary>
		/// If IsFundsChangeSuspended is set to true, then no updates will be done to
		/// the funds labels.
		/// </summary>
		public bool IsFundsChangeSuspended
		{
			get { return isFundsChangeSuspended; }
			set
			{
				if (isFundsChangeSuspended != value)
				{
					isFundsChangeSuspended = value;
					// Resuming catches both counters up to the profile in one step.
					if (!isFundsChangeSuspended)
					{
						UpdateCoinAmount();
						UpdateCrystalAmount();
					}
				}
			}
		}
		
		#endregion

		public override void Dispose()
		{
			// Tweens are killed first so none keeps writing to the labels once the view is
			// disposed.
			KillTweens();
			UnsubscribeFromFundsChange();
			base.Dispose();
		}
		
		public enum MoveDirection
		{
			Left,
			Right,
			Up,
			Down,
		}
	}
}
