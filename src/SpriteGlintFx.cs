/*
 * Adds a twinkling star to a sprite. The first Update that finds the sprite sized, enabled and
 * visible builds a child texture sprite and an endless HOTween sequence: a pause, then the star
 * grows and turns, then it shrinks to nothing. After each pass the star moves to a new random
 * spot. Enable and visibility changes pause or resume the sequence, and OnDestroy kills it.
 */
using System;
using Assets;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SpriteGlintFx : dfSprite
{
	private dfTextureSprite glintSprite;
	private Sequence sequence;
	
	public override void Update ()
	{
		base.Update ();

		// Checking sequence for null makes this a one-time build. The size check waits for a size
		// because the glint position below is derived from it.
		if (Size != UnityEngine.Vector2.zero && IsEnabled && enabled && IsVisible && sequence == null) {
			glintSprite = AddControl<dfTextureSprite>();
			glintSprite.IsInteractive = false;
			glintSprite.Texture = (UnityEngine.Texture) ResourceCache.GetAsset("Textures/StarParticle");
			glintSprite.Pivot = dfPivotPoint.MiddleCenter;
			
			UnityEngine.Transform glintTransform = glintSprite.transform;
			glintTransform.localScale = UnityEngine.Vector3.zero;
			glintTransform.localEulerAngles = UnityEngine.Vector3.zero;
			
			// Position the glint sprite
			PositionGlintSprtie();
			
			// Start glint animation
			SequenceParms sequenceParms = new SequenceParms()
				.Loops(Int32.MaxValue)
				.OnStepComplete(OnStepComplete);
			TweenParms tween1Parms = new TweenParms()
				.Prop("localScale", UnityEngine.Vector3.one * 0.7f)
				.Prop("localEulerAngles", new UnityEngine.Vector3(0.0f, 0.0f, 45.0f))
				.Ease(EaseType.Linear);
			TweenParms tween2Parms = new TweenParms()
				.Prop("localScale", UnityEngine.Vector3.zero)
				.Prop("localEulerAngles", new UnityEngine.Vector3(0.0f, 0.0f, 90.0f))
				.Ease(EaseType.Linear);
			sequence = new Sequence(sequenceParms);
			// The pause is drawn once here, so every loop waits the same time between 1.5 and 2
			// seconds.
			sequence.AppendInterval(UnityEngine.Random.Range(1.5f, 2.0f));
			sequence.Append(HOTween.To(glintTransform, 0.4f, tween1Parms));
			sequence.Append(HOTween.To(glintTransform, 0.4f, tween2Parms));
			sequence.Play();
		}
	}

	protected internal override void OnIsEnabledChanged ()
	{
		base.OnIsEnabledChanged ();
		UpdateSequenceState();
	}

	protected internal override void OnIsVisibleChanged ()
	{
		base.OnIsVisibleChanged ();
		UpdateSequenceState();
	}

	private void UpdateSequenceState() {
		if (sequence != null) {
			if (IsEnabled && enabled && IsVisible) {
				sequence.Play();
			} else {
				sequence.Pause();
			}
		}
	}

	public override void OnDestroy()
	{
		if (sequence != null) {
			sequence.Kill();
			sequence = null;
		}
		
		base.OnDestroy();
	}
	
	private void OnStepComplete() {
		PositionGlintSprtie();
	}
	
	private void PositionGlintSprtie() {
		// Picks a random point within the largest circle inside the sprite and offsets it so the
		// glint's centre lands there. For a 100x60 sprite and a 16x16 glint, radius is 30, and a
		// unit-circle point (0.5, -0.2) gives (15 + 50 - 8, -6 + 30 - 8) = (57, 16).
		float radius = UnityEngine.Mathf.Min(Width / 2.0f, Height / 2.0f);
		UnityEngine.Vector2 p = UnityEngine.Random.insideUnitCircle * radius;
		p.x += (Width / 2.0f) - (glintSprite.Width / 2.0f);
		p.y += (Height / 2.0f) - (glintSprite.Height / 2.0f);
		glintSprite.RelativePosition = p;
	}
}
