/*
 * Text control made of an auto-sized label with an optional icon to its left, resized to fit both.
 * Any change to the text, icon or gap re-runs the layout.
 */
using UnityEngine;
using Configs;

public class UIIconicLabel : TextControlBase {

	#region Fields

	private dfLabel label = null;
	private dfSprite icon = null;

	private float iconGap = 0f;

	private string iconSprite = null;

	#endregion //Fields

	#region Public methods 

	public override void Awake() {
		base.Awake();

		// Children are created here, so Text can only be read or set after Awake.
		label = AddControl<dfLabel>();
		label.IsInteractive = false;
		label.AutoSize = true;

		icon = AddControl<dfSprite>();
		icon.IsInteractive = false;
	}

	#endregion //Public methods

	#region Public properties 

	public string Text {
		get { return label.Text; }
		set {
			if (label.Text != value) {
				label.Text = value;
				InvalidateContent();
			}
		}
	}

	public string IconSprite {
		get { return iconSprite; }
		set {
			if (iconSprite != value) {
				iconSprite = value;
				InvalidateContent();
			}
		}
	}

	public float IconGap {
		get { return iconGap; }
		set {
			if (iconGap != value) {
				iconGap = value;
				InvalidateContent();
			}
		}
	}

	#endregion //Public properties

	#region Private methods 

	private void InvalidateContent() {
		// Runs before any size is read, so the layout below uses the label's size after this call.
		SetupLabel(label);

		if (iconSprite != null) {
			icon.IsVisible = true;
			icon.Atlas = Atlas;
			icon.SpriteName = iconSprite;
			// Centres the icon vertically on the label: a label 30 high and an icon 20 high give y
			// 5, and a taller icon gets a negative y.
			icon.RelativePosition = new Vector3(0f, (label.Height - icon.Height) * 0.5f, 0f);
			label.RelativePosition = new Vector3(icon.Width + iconGap, 0f, 0f);
			// Width is icon plus gap plus label, and height follows the label alone.
			Size = new Vector2(label.Width + icon.Width + iconGap, label.Height);
		} else {
			icon.IsVisible = false;
			label.RelativePosition = Vector3.zero;
			// Without an icon the control takes exactly the label's size.
			Size = label.Size;
		}
	}

	#endregion //Private methods
}
