/*
 * Base for controls that draw text, holding atlas, font, colour and outline settings. Atlas and
 * Font fall back to the GUI manager's defaults on first read and keep them. Each setter stores a
 * new value only when it differs and then calls a virtual invalidation hook. SetupLabel copies the
 * stored settings onto a child label.
 */
using System;
using UnityEngine;

public abstract class TextControlBase : dfControl
{
	private dfAtlas atlas;
	private dfFontBase font;
	private Color32 textColor;
	private bool textOutline;
	private int textOutlineSize;
	private Color32 textOutlineColor;
	
	protected TextControlBase ()
	{
	}
	
	public dfAtlas Atlas {
		get {
			if (atlas == null) {
				dfGUIManager manager = GetManager();
				if (manager != null) {
					return atlas = manager.DefaultAtlas;
				}
			}
			return atlas;
		} set {
			// The static Equals also handles either side being null, so clearing or setting from
			// null compares without throwing.
			if (!dfAtlas.Equals(value, atlas)) {
				atlas = value;
				InvalidateAtlas();
			}
		}
	}
	
	public dfFontBase Font {
		get {
			if (font == null) {
				dfGUIManager manager = GetManager();
				if (manager != null) {
					font = manager.DefaultFont;
				}
			}
			return font;
		} set {
			if (font != value) {
				font = value;
				InvalidateFont();
			}
		}
	}
	
	/// <summary>
	/// Reads and changes the font asset's own size, so every control sharing that font is changed;
	/// the manager's default font is used when none was set.
	/// </summary>
	public int FontSize {
		get {
			return Font.FontSize;
		} set {
			if (Font.FontSize != value) {
				Font.FontSize = value;
				InvalidateFont();
			}
		}
	}

	public Color32 TextColor {
		get {
			return textColor;
		} set {
			if (!textColor.Equals(value)) {
				textColor = value;
				// Colour and outline changes also go through InvalidateFont; there is no separate
				// hook for them.
				InvalidateFont();
			}
		}
	}
	
	public bool TextOutline {
		get {
			return textOutline;
		} set {
			if (textOutline != value) {
				textOutline = value;
				InvalidateFont();
			}
		}
	}

	public int TextOutlineSize {
		get {
			return textOutlineSize;
		} set {
			if (textOutlineSize != value) {
				textOutlineSize = value;
				InvalidateFont();
			}
		}
	}
	
	public Color32 TextOutlineColor {
		get {
			return textOutlineColor;
		} set {
			if (!textOutlineColor.Equals(value)) {
				textOutlineColor = value;
				InvalidateFont();
			}
		}
	}
	
	#region Virtual methods
	protected virtual void InvalidateAtlas() {
	}
	protected virtual void InvalidateFont() {
	}
	#endregion
	
	#region Protected methods
	protected void SetupLabel(dfLabel label) {
		// Copies the fields rather than the properties, so a label gets the manager's default
		// atlas or font only if Atlas or Font was read before. The disabled colour is set to the
		// text colour so disabled labels look the same.
		label.Atlas = atlas;
		label.Font = font;
		label.Color = label.DisabledColor = textColor;
		label.Outline = textOutline;
		label.OutlineColor = textOutlineColor;
		label.OutlineSize = textOutlineSize;
	}
	#endregion
}
