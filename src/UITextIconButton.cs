/*
 * Extends the text button with a non-interactive dfSprite icon that is shown only when both an
 * atlas and a sprite name are set, and the icon's width is reserved to the right of the label.
 */
using UnityEngine;

public class UITextIconButton : UITextButton
{
	private string iconSprite;
	private dfSprite icon;
	private Vector2 iconOffset = Vector2.zero;

	public UITextIconButton()
	{
	}

	public override void Awake()
	{
		base.Awake();
		icon = AddControl<dfSprite>();
		icon.IsInteractive = false;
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

	public Vector2 IconOffset {
		get { return iconOffset; }
		set {
			if (iconOffset != value) {
				iconOffset = value;
				InvalidateContent();
			}
		}
	}

	protected override void InvalidateContent()
	{
		bool hasIconSprite = Atlas != null && iconSprite != null;
		icon.IsVisible = hasIconSprite;
		if (hasIconSprite) {
			icon.Atlas = Atlas;
			icon.SpriteName = iconSprite;
		}

		float iconSpaceWidth = hasIconSprite ? icon.Width : 0.0f;
		var spriteInfo = getBackgroundSprite();

		float width = label.Width + iconSpaceWidth + padding.horizontal;
		float height = Mathf.Max(spriteInfo == null ? 0.0f : spriteInfo.sizeInPixels.y,
			label.Height + padding.vertical);

		Size = new Vector2(width, height);
		// NOTE: Autosize label didn't work well automatically after InvalidateFont so I made this.
		label.RelativePosition = new Vector3(padding.left, (Height - label.Height) * 0.5f);
		if (hasIconSprite) {
			// Before the offset is applied, the icon's right edge meets the button's right edge.
			// For example, an 80-wide label, a 24-wide icon and 10/10 horizontal padding give a
			// width of 124, and the icon starts at x = 100.
			icon.RelativePosition = new Vector3(
				width - icon.Width + iconOffset.x,
				(height - icon.Height) / 2 + padding.top + iconOffset.y);
		}
	}
}
