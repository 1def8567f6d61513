using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sounds;

public class UIRadialMenu : dfControl
{
	/// <summary>
	/// Only direct children added after Awake are tracked; list order decides the order buttons are
	/// laid out around the circle.
	/// </summary>
	private List<dfControl> children = new List<dfControl>();
	private HashSet<string> excludedChildNames = new HashSet<string>();
	private bool animateRadius = true;
	private bool animateOpenAngle = false;
	private bool isOpen;

	/// <summary>
	/// Gets a value indicating whether this instance is animating.
	/// </summary>
	/// <value><c>true</c> if this instance is animating; otherwise, <c>false</c>.</value>
	public bool IsAnimating { get; private set; }


	/// <summary>
	/// Gets or sets the radius.
	/// </summary>
	/// <value>The radius.</value>
	public float Radius { get; set; }


	/// <summary>
	/// Gets or sets the first child's angle.
	/// </summary>
	/// <value>The angle.</value>
	public float StartAngle { get; set; }


	/// <summary>
	/// Gets or sets the rotation of the last child.
	/// </summary>
	/// <value>The open angle.</value>
	public float OpenAngle { get; set; }


	/// <summary>
	/// Gets or sets the animation length.
	/// </summary>
	/// <value>The animation length.</value>
	public float AnimationLength { get; set; }

	public override void Awake()
	{
		base.Awake();

		Radius = 200.0f;
		StartAngle = 0.0f;
		OpenAngle = 90.0f;
		AnimationLength = 0.5f;

		ControlAdded += ChildAddedHandler;
		ControlRemoved += ChildRemovedHandler;
	}

	private void ChildAddedHandler(dfControl container, dfControl child)
	{
		if (container == this && !children.Contains(child)) {
			children.Add(child);
			// New children start hidden and disabled until the menu is opened.
			child.IsVisible = child.IsEnabled = false;
		}
	}

	private void ChildRemovedHandler(dfControl container, dfControl child)
	{
		if (container == this && children.Contains(child)) {
			children.Remove(child);
		}
	}

	public void SetChildExcluded(string name, bool excluded)
	{
		if (excluded) {
			// Exclusion is by control name, so every child sharing that name is affected; the
			// change takes effect at the next open or close.
			excludedChildNames.Add(name);
		}
		else if (excludedChildNames.Contains(name)) {
			excludedChildNames.Remove(name);
		}
	}

	private bool IsChildIncluded(dfControl child)
	{
		return !excludedChildNames.Contains(child.name);
	}

	public void Toggle()
	{
		IsOpen = !IsOpen;
	}

	public bool IsOpen
	{
		get { return isOpen; }
		set {
			// Ignored while inactive, disabled or mid-animation, so a toggle during an animation
			// is lost.
			if (!enabled || !gameObject.activeSelf || IsAnimating || isOpen == value) {
				return;
			}

			if (isOpen) {
				StartCoroutine(CloseMenu());
			}
			else {
				SoundManager.Instance.PlayFx("SoundFx/settings_open", false);
				StartCoroutine(OpenMenu());
			}
		}
	}

	private IEnumerator OpenMenu()
	{
		IsAnimating = true;

		// Precalculate number of included children.
		int includedChildCount = CalculateIncludedChildCount();

		// Turn on visibility of the included children.
		for (int i = 0; i < children.Count; i++) {
			if (IsChildIncluded(children[i])) {
				children[i].IsVisible = true;
			}
		}

		// Animate radius and rotation.
		float time = Mathf.Max(0.1f, AnimationLength);
		// With these defaults only the radius animates; the angle stays at OpenAngle throughout.
		dfAnimatedFloat animOpenAngle = new dfAnimatedFloat(animateOpenAngle ? 0.0f : OpenAngle, OpenAngle, time);
		dfAnimatedFloat animRadius = new dfAnimatedFloat(animateRadius ? 0.0f : Radius, Radius, time);
		animRadius.EasingType = dfEasingType.QuadEaseOut;

		// Real time is used so the menu still animates while Time.timeScale is zero.
		float endTime = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < endTime) {
			// Use real time even though game might be paused.
			ArrangeButtons(includedChildCount, StartAngle, animRadius, animOpenAngle);
			yield return null;
		}

		// Enable all included children.
		for (int i = 0; i < children.Count; i++) {
			// Buttons become clickable only after they reach their final places.
			if (IsChildIncluded(children[i])) {
				children[i].IsEnabled = true;
			}
		}

		// Finally re-arrange buttons with the final radius and openAngle.
		ArrangeButtons(includedChildCount);

		isOpen = true;
		IsAnimating = false;
	}

	private IEnumerator CloseMenu()
	{
		IsAnimating = true;

		// Precalculate number of included children.
		int includedChildCount = CalculateIncludedChildCount();

		// Turn off the children.
		for (int i = 0; i < children.Count; i++) {
			if (IsChildIncluded(children[i])) {
				// Input is cut before the collapse so no button can be pressed while it moves.
				children[i].IsEnabled = false;
			}
		}

		// Animate radius and rotation.
		float time = Mathf.Max(0.1f, AnimationLength);
		dfAnimatedFloat animOpenAngle = new dfAnimatedFloat(OpenAngle, animateOpenAngle ? 0.0f : OpenAngle, time);
		dfAnimatedFloat animRadius = new dfAnimatedFloat(Radius, animateRadius ? 0.0f : Radius, time);
		animRadius.EasingType = dfEasingType.QuadEaseIn;

		float endTime = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < endTime) {
			ArrangeButtons(includedChildCount, StartAngle, animRadius, animOpenAngle);
			yield return null;
		}

		// Turn off visibility of included children.
		for (int i = 0; i < children.Count; i++) {
			if (IsChildIncluded(children[i])) {
				children[i].IsVisible = false;
			}
		}

		isOpen = false;
		IsAnimating = false;
	}

	private int CalculateIncludedChildCount()
	{
		int count = 0;
		for (int i = 0; i < children.Count; i++) {
			if (IsChildIncluded(children[i])) {
				count++;
			}
		}
		return count;
	}

	private void ArrangeButtons(int includedChildCount)
	{
		ArrangeButtons(includedChildCount, StartAngle, Radius, OpenAngle);
	}

	private void ArrangeButtons(int includedChildCount, float startAngle, float radius, float openAngle)
	{
		// Angles are kept between 0.1 and 360 in magnitude with their sign kept; 0 becomes 0.1,
		// since Mathf.Sign(0) is 1.
		float rotation = ClampRotation(startAngle);
		float dist = radius;
		// Buttons are placed around the centre of this control, starting straight below it at
		// angle 0.
		Vector3 center = (Vector3)Size * 0.5f;

		if (includedChildCount == 0) {
			return;
		}

		// Note: Can still be negative.
		float angleStep = Mathf.Sign(openAngle) * Mathf.Min(
			Mathf.Abs(ClampRotation(openAngle)) / (float)(includedChildCount - 1), (360.0f / includedChildCount));

		for (int i = 0; i < children.Count; i++) {
			dfControl button = children[i];
			if (IsChildIncluded(button)) {
				Quaternion quat = Quaternion.Euler(0.0f, 0.0f, rotation);
				Vector3 pos = center + quat * Vector3.down * dist;
				// Offsets by half the button size so the button's centre lies on the circle.
				button.RelativePosition = pos - (Vector3)button.Size * 0.5f;
				rotation += angleStep;
			}
		}
	}

	static float ClampRotation(float rotation)
	{
		return Mathf.Sign(rotation) * Mathf.Max(0.1f, Mathf.Min(360.0f, Mathf.Abs(rotation)));
	}
}
