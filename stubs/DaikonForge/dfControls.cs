// Stand-in for Daikon Forge GUI (dfGUI): the concrete controls (dfLabel, dfSprite,
// dfSlicedSprite, dfTiledSprite, dfTextureSprite, dfPanel, dfScrollPanel, dfInteractiveBase,
// dfButton) and dfPanelFlowLayout. They keep the properties the game sets; labels size
// themselves from the font's fixed-pitch measure, sprites take the atlas size of their sprite
// when they have no size yet, scroll panels flow their children and scroll when dragged.
// No rendering.
using UnityEngine;

/// <summary>
/// Controls keep their settings in fields, and the Atlas and Font getters fall back to the
/// dfGUIManager's DefaultAtlas or DefaultFont while unset; dfButton stores that fallback font in
/// its field, while the other controls return it without storing it. Setting a label's text, font,
/// scale, padding or sizing flags re-measures it when AutoSize or AutoHeight is on. Assigning a
/// sprite, texture or background gives a control that is still zero-sized its atlas or texture
/// size. A scroll panel clamps ScrollPosition to the visible children's extent plus ScrollPadding
/// and moves every child by the change, and its flow layout subtracts that offset when placing
/// children. The inLayout flag stops the layout from re-entering itself when a child's layout
/// change calls back into it. dfPanelFlowLayout places children when its PerformLayout is called.
/// </summary>
public class dfLabel : dfControl
{
	private string text = string.Empty;
	private dfAtlas atlas;
	private dfFontBase font;
	private float textScale = 1f;
	private bool autoSize;
	private bool autoHeight;
	private bool wordWrap;
	private RectOffset padding = new RectOffset();

	/// <summary>A new label is 300 x 20 until the layout code sizes it; word-wrapped labels wrap at that width.</summary>
	public override void Awake()
	{
		base.Awake();
		if (Size == Vector2.zero)
			Size = new Vector2(300f, 20f);
	}

	public dfAtlas Atlas
	{
		get
		{
			if (atlas == null)
			{
				var manager = GetManager();
				if (manager != null)
					return manager.DefaultAtlas;
			}
			return atlas;
		}
		set { atlas = value; }
	}

	public dfFontBase Font
	{
		get
		{
			if (font == null)
			{
				var manager = GetManager();
				if (manager != null)
					return manager.DefaultFont;
			}
			return font;
		}
		set { font = value; UpdateTextSize(); }
	}

	public string Text
	{
		get { return text; }
		set { text = value ?? string.Empty; UpdateTextSize(); }
	}

	public float TextScale
	{
		get { return textScale; }
		set { textScale = Mathf.Max(0.1f, value); UpdateTextSize(); }
	}

	/// <summary>Width and height follow the text.</summary>
	public bool AutoSize
	{
		get { return autoSize; }
		set { autoSize = value; UpdateTextSize(); }
	}

	/// <summary>Height follows the text wrapped at the current width.</summary>
	public bool AutoHeight
	{
		get { return autoHeight; }
		set { autoHeight = value; UpdateTextSize(); }
	}

	public bool WordWrap
	{
		get { return wordWrap; }
		set { wordWrap = value; UpdateTextSize(); }
	}

	public RectOffset Padding
	{
		get { return padding; }
		set { padding = value ?? new RectOffset(); UpdateTextSize(); }
	}

	public TextAlignment TextAlignment { get; set; }
	public dfVerticalAlignment VerticalAlignment { get; set; }
	public bool Outline { get; set; }
	public int OutlineSize { get; set; }
	public Color32 OutlineColor { get; set; }
	public bool Shadow { get; set; }
	public string BackgroundSprite { get; set; }

	protected internal override void OnSizeChanged()
	{
		base.OnSizeChanged();
		if (autoHeight && !autoSize)
			UpdateTextSize();
	}

	private void UpdateTextSize()
	{
		var f = Font;
		if (f == null || !(autoSize || autoHeight))
			return;
		if (autoSize)
		{
			var measured = f.MeasureText(text, textScale);
			Size = new Vector2(measured.x + padding.horizontal, measured.y + padding.vertical);
		}
		else
		{
			int lines = f.CountWrappedLines(text, textScale, Width - padding.horizontal);
			Height = lines * f.LineHeight * textScale + padding.vertical;
		}
	}
}

public class dfSprite : dfControl
{
	private dfAtlas atlas;
	private string spriteName;
	private float fillAmount = 1f;

	public dfAtlas Atlas
	{
		get
		{
			if (atlas == null)
			{
				var manager = GetManager();
				if (manager != null)
					return manager.DefaultAtlas;
			}
			return atlas;
		}
		set { atlas = value; }
	}

	/// <summary>A control without a size takes the size the atlas gives the sprite.</summary>
	public string SpriteName
	{
		get { return spriteName; }
		set
		{
			spriteName = value;
			var info = SpriteInfo;
			if (info != null && Size == Vector2.zero)
				Size = info.sizeInPixels;
		}
	}

	public dfAtlas.ItemInfo SpriteInfo
	{
		get { return Atlas == null ? null : Atlas[spriteName]; }
	}

	public dfSpriteFlip Flip { get; set; }

	public float FillAmount
	{
		get { return fillAmount; }
		set { fillAmount = Mathf.Clamp01(value); }
	}

	public dfFillDirection FillDirection { get; set; }
	public bool InvertFill { get; set; }
}

public class dfSlicedSprite : dfSprite
{
}

public class dfTiledSprite : dfSprite
{
	private Vector2 tileScale = Vector2.one;

	public Vector2 TileScale
	{
		get { return tileScale; }
		set { tileScale = value; }
	}
}

public class dfTextureSprite : dfControl
{
	private float fillAmount = 1f;
	private Texture texture;

	/// <summary>A control without a size takes the texture's size.</summary>
	public Texture Texture
	{
		get { return texture; }
		set
		{
			texture = value;
			if (value != null && Size == Vector2.zero)
				Size = new Vector2(value.width, value.height);
		}
	}

	public Material Material { get; set; }
	public dfSpriteFlip Flip { get; set; }

	public float FillAmount
	{
		get { return fillAmount; }
		set { fillAmount = Mathf.Clamp01(value); }
	}

	public dfFillDirection FillDirection { get; set; }
	public bool InvertFill { get; set; }
}

public class dfPanel : dfControl
{
	private dfAtlas atlas;
	private RectOffset padding = new RectOffset();

	public dfAtlas Atlas
	{
		get
		{
			if (atlas == null)
			{
				var manager = GetManager();
				if (manager != null)
					return manager.DefaultAtlas;
			}
			return atlas;
		}
		set { atlas = value; }
	}

	public string BackgroundSprite { get; set; }

	public RectOffset Padding
	{
		get { return padding; }
		set { padding = value ?? new RectOffset(); }
	}
}

/// <summary>
/// A panel whose children scroll by ScrollPosition; with AutoLayout the visible children flow in
/// ZOrder along FlowDirection (wrapping at the panel's edge when WrapLayout is set).
/// </summary>
public class dfScrollPanel : dfControl
{
	public enum LayoutDirection
	{
		Horizontal,
		Vertical
	}

	private dfAtlas atlas;
	private bool autoLayout;
	private bool wrapLayout;
	private LayoutDirection flowDirection = LayoutDirection.Horizontal;
	private RectOffset flowPadding = new RectOffset();
	private Vector2 scrollPosition;
	private bool inLayout;

	public event PropertyChangedEventHandler<Vector2> ScrollPositionChanged;

	public dfAtlas Atlas
	{
		get
		{
			if (atlas == null)
			{
				var manager = GetManager();
				if (manager != null)
					return manager.DefaultAtlas;
			}
			return atlas;
		}
		set { atlas = value; }
	}

	public string BackgroundSprite { get; set; }
	public bool UseScrollMomentum { get; set; }
	public Vector2 ScrollPadding { get; set; }

	public bool AutoLayout
	{
		get { return autoLayout; }
		set { autoLayout = value; PerformLayout(); }
	}

	public bool WrapLayout
	{
		get { return wrapLayout; }
		set { wrapLayout = value; PerformLayout(); }
	}

	public LayoutDirection FlowDirection
	{
		get { return flowDirection; }
		set { flowDirection = value; PerformLayout(); }
	}

	public RectOffset FlowPadding
	{
		get { return flowPadding; }
		set { flowPadding = value ?? new RectOffset(); PerformLayout(); }
	}

	/// <summary>How far the content is scrolled, kept between zero and the content's overhang.</summary>
	public Vector2 ScrollPosition
	{
		get { return scrollPosition; }
		set
		{
			var max = MaxScroll();
			value = new Vector2(Mathf.Clamp(value.x, 0f, max.x), Mathf.Clamp(value.y, 0f, max.y));
			if (value == scrollPosition)
				return;
			var delta = value - scrollPosition;
			scrollPosition = value;
			foreach (var child in Controls)
				child.RelativePosition -= new Vector3(delta.x, delta.y, 0f);
			if (ScrollPositionChanged != null)
				ScrollPositionChanged(this, scrollPosition);
		}
	}

	/// <summary>Scrolls the least distance that brings the whole control into view.</summary>
	public void ScrollIntoView(dfControl control)
	{
		var pos = control.RelativePosition;
		var scroll = scrollPosition;
		if (pos.x < 0f)
			scroll.x += pos.x;
		else if (pos.x + control.Width > Width)
			scroll.x += Mathf.Min(pos.x, pos.x + control.Width - Width);
		if (pos.y < 0f)
			scroll.y += pos.y;
		else if (pos.y + control.Height > Height)
			scroll.y += Mathf.Min(pos.y, pos.y + control.Height - Height);
		ScrollPosition = scroll;
	}

	private Vector2 MaxScroll()
	{
		float right = 0f, bottom = 0f;
		foreach (var child in Controls)
		{
			if (!child.IsVisible)
				continue;
			right = Mathf.Max(right, child.RelativePosition.x + scrollPosition.x + child.Width);
			bottom = Mathf.Max(bottom, child.RelativePosition.y + scrollPosition.y + child.Height);
		}
		return new Vector2(Mathf.Max(0f, right + ScrollPadding.x - Width), Mathf.Max(0f, bottom + ScrollPadding.y - Height));
	}

	public override void PerformLayout()
	{
		if (!autoLayout || IsLayoutSuspended || inLayout)
			return;
		inLayout = true;
		try
		{
			float x = 0f, y = 0f, lineExtent = 0f;
			bool horizontal = flowDirection == LayoutDirection.Horizontal;
			foreach (var child in Controls)
			{
				if (!child.IsVisible)
					continue;
				float w = child.Width + flowPadding.horizontal;
				float h = child.Height + flowPadding.vertical;
				if (wrapLayout)
				{
					if (horizontal && x > 0f && x + w > Width)
					{
						x = 0f;
						y += lineExtent;
						lineExtent = 0f;
					}
					else if (!horizontal && y > 0f && y + h > Height)
					{
						y = 0f;
						x += lineExtent;
						lineExtent = 0f;
					}
				}
				child.RelativePosition = new Vector3(x + flowPadding.left - scrollPosition.x, y + flowPadding.top - scrollPosition.y, child.RelativePosition.z);
				if (horizontal)
				{
					x += w;
					lineExtent = Mathf.Max(lineExtent, h);
				}
				else
				{
					y += h;
					lineExtent = Mathf.Max(lineExtent, w);
				}
			}
		}
		finally
		{
			inLayout = false;
		}
	}

	internal override void OnChildLayoutChanged(dfControl child)
	{
		PerformLayout();
	}

	/// <summary>A touch dragged over the panel (or its children) scrolls the content with it.</summary>
	protected internal override void OnMouseMove(dfMouseEventArgs args)
	{
		ScrollPosition -= args.MoveDelta;
		base.OnMouseMove(args);
	}

	protected internal override void OnSizeChanged()
	{
		base.OnSizeChanged();
		if (wrapLayout)
			PerformLayout();
	}
}

public abstract class dfInteractiveBase : dfControl
{
	private dfAtlas atlas;

	public dfAtlas Atlas
	{
		get
		{
			if (atlas == null)
			{
				var manager = GetManager();
				if (manager != null)
					return manager.DefaultAtlas;
			}
			return atlas;
		}
		set { atlas = value; }
	}

	private string backgroundSprite;

	/// <summary>A control without a size takes the size the atlas gives the sprite.</summary>
	public string BackgroundSprite
	{
		get { return backgroundSprite; }
		set
		{
			backgroundSprite = value;
			var info = Atlas == null ? null : Atlas[value];
			if (info != null && Size == Vector2.zero)
				Size = info.sizeInPixels;
		}
	}

	protected internal virtual dfAtlas.ItemInfo getBackgroundSprite()
	{
		return Atlas == null ? null : Atlas[backgroundSprite];
	}
}

public class dfButton : dfInteractiveBase
{
	public enum ButtonState
	{
		Default,
		Focus,
		Hover,
		Pressed,
		Disabled
	}

	protected dfFontBase font;
	private string text = string.Empty;
	private ButtonState state = ButtonState.Default;

	public event PropertyChangedEventHandler<ButtonState> ButtonStateChanged;

	public dfFontBase Font
	{
		get
		{
			if (font == null)
			{
				var manager = GetManager();
				if (manager != null)
					font = manager.DefaultFont;
			}
			return font;
		}
		set { font = value; }
	}

	public string Text
	{
		get { return text; }
		set { text = value ?? string.Empty; }
	}

	public string PressedSprite { get; set; }
	public Color32 TextColor { get; set; }
	public TextAlignment TextAlignment { get; set; }
	public dfVerticalAlignment VerticalAlignment { get; set; }

	public ButtonState State
	{
		get { return state; }
		set
		{
			if (state == value)
				return;
			state = value;
			if (ButtonStateChanged != null)
				ButtonStateChanged(this, value);
		}
	}

	/// <summary>PressedSprite while pressed and enabled, else BackgroundSprite.</summary>
	protected internal override dfAtlas.ItemInfo getBackgroundSprite()
	{
		var atlas = Atlas;
		if (atlas == null)
			return null;
		string name = IsEnabled && state == ButtonState.Pressed ? PressedSprite : null;
		return atlas[string.IsNullOrEmpty(name) ? BackgroundSprite : name];
	}

	protected internal override void OnMouseDown(dfMouseEventArgs args)
	{
		if (IsEnabled)
			State = ButtonState.Pressed;
		base.OnMouseDown(args);
	}

	protected internal override void OnMouseUp(dfMouseEventArgs args)
	{
		if (IsEnabled)
			State = ButtonState.Default;
		base.OnMouseUp(args);
	}

	protected internal override void OnIsEnabledChanged()
	{
		State = IsEnabled ? ButtonState.Default : ButtonState.Disabled;
		base.OnIsEnabledChanged();
	}
}

/// <summary>Lays out the visible children of the control on its GameObject in ZOrder, wrapping at its edge.</summary>
public class dfPanelFlowLayout : MonoBehaviour
{
	private RectOffset borderPadding = new RectOffset();

	public dfControlOrientation Direction { get; set; }
	public Vector2 ItemSpacing { get; set; }

	public RectOffset BorderPadding
	{
		get { return borderPadding; }
		set { borderPadding = value ?? new RectOffset(); }
	}

	public void PerformLayout()
	{
		var panel = GetComponent<dfControl>();
		if (panel == null)
			return;
		bool horizontal = Direction == dfControlOrientation.Horizontal;
		float x = borderPadding.left, y = borderPadding.top, lineExtent = 0f;
		float maxX = panel.Width - borderPadding.right, maxY = panel.Height - borderPadding.bottom;
		foreach (var child in panel.Controls)
		{
			if (!child.IsVisible)
				continue;
			if (horizontal && x > borderPadding.left && x + child.Width > maxX)
			{
				x = borderPadding.left;
				y += lineExtent + ItemSpacing.y;
				lineExtent = 0f;
			}
			else if (!horizontal && y > borderPadding.top && y + child.Height > maxY)
			{
				y = borderPadding.top;
				x += lineExtent + ItemSpacing.x;
				lineExtent = 0f;
			}
			child.RelativePosition = new Vector3(x, y, child.RelativePosition.z);
			if (horizontal)
			{
				x += child.Width + ItemSpacing.x;
				lineExtent = Mathf.Max(lineExtent, child.Height);
			}
			else
			{
				y += child.Height + ItemSpacing.y;
				lineExtent = Mathf.Max(lineExtent, child.Width);
			}
		}
	}
}
