/*
 * Button that can draw an extra icon sprite from its own atlas at an offset. The icon child is
 * created on the first change to IconSprite or IconOffset and refreshed on each later change.
 */
using UnityEngine;
using Sounds;

public class UIButton : dfButton {

	#region Fields 

	private string iconSprite = null;
	private Vector2 iconOffset = Vector2.zero;

	private dfSprite icon = null;

	#endregion //Fields

	#region Constructors 

	public UIButton() {
	}

	#endregion //Constructors

	#region Public properties 

	public string IconSprite {
		get { return iconSprite; }
		set {
			if (iconSprite != value) {
				iconSprite = value;
				InvalidateIcon();
			}
		}
	}

	public Vector2 IconOffset {
		get { return iconOffset; }
		set {
			if (iconOffset != value) {
				iconOffset = value;
				InvalidateIcon();
			}
		}
	}

	public string ClickSound { get; set; }

	#endregion //Public properties

	#region Private methods 

	private void InvalidateIcon() {
		if (icon == null) {
			icon = AddControl<dfSprite>();
			icon.IsInteractive = false;
		}

		// The icon shows only while both the button's atlas and an icon sprite name are set; the
		// atlas is read at this moment and not tracked afterwards.
		if (Atlas != null && iconSprite != null) {
			icon.IsVisible = true;
			icon.Atlas = Atlas;
			icon.SpriteName = iconSprite;
			icon.RelativePosition = iconOffset;
		} else {
			icon.IsVisible = false;
		}
	}

	#endregion //Private methods
}
