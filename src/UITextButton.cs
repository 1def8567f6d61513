/*
 * Builds a button whose text lives in a non-interactive, auto-sized dfLabel child created in
 * Awake, so the label-backed properties need Awake to have run first. Each setter returns early
 * when the value is unchanged. Text and padding changes trigger a relayout. Font and color
 * settings go through InvalidateFont, which copies them onto the label and then relays out.
 */
using UnityEngine;

public class UITextButton : dfButton
{
	protected Color32 textColor;
	protected bool textOutline;
	protected int textOutlineSize;
	protected Color32 textOutlineColor;

	protected dfLabel label;
	protected RectOffset padding = new RectOffset();

	public UITextButton()
	{
	}

	public override void Awake()
	{
		base.Awake();
		label = AddControl<dfLabel>();
		label.AutoSize = true;
		label.IsInteractive = false;
	}

	public string Text {
		get { return label.Text; }
		set {
			if (label.Text != value) {
				label.Text = value;
				InvalidateContent();
			}
		}
	}

	public RectOffset Padding {
		get { return padding; }
		set {
			if (!padding.Equals(value)) {
				padding = value;
				InvalidateContent();
			}
		}
	}

	public int FontSize {
		get { return font.FontSize; }
		set {
			if (font.FontSize != value) {
				font.FontSize = value;
				InvalidateFont();
			}
		}
	}

	public Color32 TextColor {
		get { return textColor; }
		set {
			if (!textColor.Equals(value)) {
				textColor = value;
				InvalidateFont();
			}
		}
	}

	public bool TextOutline {
		get { return textOutline; }
		set {
			if (textOutline != value) {
				textOutline = value;
				InvalidateFont();
			}
		}
	}

	public int TextOutlineSize {
		get { return textOutlineSize; }
		set {
			if (textOutlineSize != value) {
				textOutlineSize = value;
				InvalidateFont();
			}
		}
	}

	public Color32 TextOutlineColor {
		get { return textOutlineColor; }
		set {
			if (!textOutlineColor.Equals(value)) {
				textOutlineColor = value;
				InvalidateFont();
			}
		}
	}

	protected virtual void InvalidateContent()
	{
		var spriteInfo = getBackgroundSprite();

		// Width is the label width plus horizontal padding. Height is the larger of the background
		// sprite's pixel height and the padded label height. For example, an 80x20 label with
		// 10/10/5/5 padding and a 40-pixel sprite gives a size of 100x40, and the label sits at y
		// = (40 - 20) / 2 + 5 = 15.
		float width = label.Width + padding.horizontal;
		float height = Mathf.Max(spriteInfo == null ? 0.0f : spriteInfo.sizeInPixels.y,
			label.Height + padding.vertical);

		Size = new Vector2(width, height);
		// NOTE: Autosize label didn't work well automatically after InvalidateFont so I made this.
		label.RelativePosition = new Vector3(padding.left, (Height - label.Height) / 2 + padding.top);
	}

	protected void InvalidateFont()
	{
		label.Atlas = Atlas;
		label.Font = Font;
		// The disabled color is set to the same value, so disabling the button leaves the text
		// color unchanged.
		label.Color = label.DisabledColor = textColor;
		label.Outline = textOutline;
		label.OutlineColor = textOutlineColor;
		label.OutlineSize = textOutlineSize;
		// This call is virtual, so a subclass's layout also runs after any font change.
		InvalidateContent();
	}
}
