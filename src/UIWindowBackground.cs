/*
 * Builds a window background out of child controls: a padded sliced background, a full-size frame,
 * optional left and right overlay sprites gated by Options flags, and a header sprite with a
 * centered label placed above the control's top edge. Awake creates the children. Every property
 * setter, size change, font change and atlas change then funnels into InvalidateLayout, which
 * recomputes positions, sizes, sprite names and visibility from the stored fields.
 * InvalidateLayout dereferences the children, so the setters depend on Awake having run first.
 */
using UnityEngine;
using System;
using Assets;

/// <summary>
/// Background image element with an optional header.
/// </summary>
public class UIWindowBackground : TextControlBase
{
    /// <summary>
    /// The header is drawn only when this text is non-null and non-empty and a header sprite name
    /// is also set.
    /// </summary>
    private string headerText = string.Empty;
    /// <summary>
    /// Flags that gate the overlays; an overlay needs both its flag here and a non-null sprite
    /// name.
    /// </summary>
    private Options options = Options.None;

    private string backgroundSpriteName;
    private string frameSpriteName;
    private string headerSpriteName;
    private string overlayLeftSpriteName;
    private string overlayRightSpriteName;
    
    // Padding around the background image.
    private Rect backgroundPadding = new Rect(0, 0, 0, 0);
    // Padding around the header image.
    private Rect headerPadding = new Rect(0, 0, 0, 0);

    /// <summary>
    /// The left overlay is placed exactly at this offset; the right overlay adds its offset to a
    /// position aligned to the right edge.
    /// </summary>
    private Vector3 overlayLeftOffset;
    private Vector3 overlayRightOffset;
    
    // Elements
    private dfSlicedSprite background;
    private dfSlicedSprite frame;
    private dfLabel headerLabel;
    private dfSlicedSprite header;
    private dfSprite overlayLeft;
    private dfSprite overlayRight;

    /// <summary>
    /// Bit flags, so both overlays are enabled with OverlayLeft | OverlayRight (value 3).
    /// </summary>
    [Flags]
    public enum Options
    {
        None = 0,
        OverlayLeft = 1 << 0,
        OverlayRight = 1 << 1
    }

    public override void Awake()
    {
        base.Awake();

        // Only the frame keeps its default interactivity; every other child is made
        // non-interactive. The overlays start hidden until InvalidateLayout finds both a sprite
        // name and the matching option.
        header = AddControl<dfSlicedSprite>();
        header.name = "header";
        header.IsInteractive = false;
        background = AddControl<dfSlicedSprite>();
        background.name = "background";
        background.IsInteractive = false;
        frame = AddControl<dfSlicedSprite>();
        frame.name = "frame";
        overlayLeft = AddControl<dfSprite>();
        overlayLeft.name = "overlayLeft";
        overlayLeft.IsInteractive = false;
        overlayLeft.IsVisible = false;
        overlayRight = AddControl<dfSprite>();
        overlayRight.name = "overlayRight";
        overlayRight.IsInteractive = false;
        overlayRight.IsVisible = false;
        headerLabel = AddControl<dfLabel>();
        headerLabel.name = "headerLabel";
        headerLabel.IsInteractive = false;
        // AutoSize makes the label's Width and Height follow its text, and InvalidateLayout reads
        // those to center the label and size the header sprite.
        headerLabel.AutoSize = true;
    }

    protected internal override void OnSizeChanged()
    {
        // Layout is recomputed before the base handler runs, so the children already match the new
        // Size.
        InvalidateLayout();
        base.OnSizeChanged();
    }

    /// <summary>
    /// Read as left (x), top (y), right (width) and bottom (height) insets rather than as a
    /// rectangle.
    /// </summary>
    public Rect BackgroundPadding
    {
        get { return backgroundPadding; }
        set
        {
            if (backgroundPadding != value)
            {
                backgroundPadding = value;
                InvalidateLayout();
            }
        }
    }

    /// <summary>
    /// x and width widen the header sprite to the left and right of the label; y lifts the header
    /// sprite and height lifts the label above the top edge.
    /// </summary>
    public Rect HeaderPadding
    {
        get { return headerPadding; }
        set
        {
            if (headerPadding != value)
            {
                headerPadding = value;
                InvalidateLayout();
            }
        }
    }
    
    /// <summary>
    /// Name of the background sprite.
    /// </summary>
	public string BackgroundSprite
	{
	    get { return backgroundSpriteName; }
		set
		{
            // Hides the background on null or empty even when the name is unchanged, so assigning
            // empty again still hides it.
            if (string.IsNullOrEmpty(value))
            {
                background.IsVisible = false;
            }

		    if (backgroundSpriteName != value)
		    {
		        backgroundSpriteName = value;
		        if (string.IsNullOrEmpty(value))
		        {
		            background.IsVisible = false;
		        }
		        else
		        {
		            // The atlas is copied at assignment time, and only this non-empty path re-runs
		            // layout.
		            background.IsVisible = true;
		            background.Atlas = Atlas;
		            background.SpriteName = backgroundSpriteName;
                    InvalidateLayout();
		        }
		    }
		}
	}

    public string FrameSprite
    {
        get { return frameSpriteName; }
        set
        {
            if (frameSpriteName != value)
            {
                frameSpriteName = value;
                // Unlike BackgroundSprite, there is no empty check here: the frame keeps its
                // visibility and receives whatever name is given.
                frame.Atlas = Atlas;
                frame.SpriteName = frameSpriteName;
                InvalidateLayout();
            }
        }
    }

    /// <summary>
    /// Name of the header backgound sprite.
    /// </summary>
    public string HeaderSprite
    {
        get { return headerSpriteName; }
        set
        {
            if (headerSpriteName != value)
            {
                // The header's atlas and sprite name are applied later, in InvalidateLayout, as
                // are those of the overlays.
                headerSpriteName = value;
                InvalidateLayout();
            }
        }
    }

    /// <summary>
    /// Name of the sprite that will be overlayed on top of the left side of the control.
    /// </summary>
    public string OverlayLeftSprite
    {
        get { return overlayLeftSpriteName; }
        set
        {
            if (overlayLeftSpriteName != value)
            {
                overlayLeftSpriteName = value;
                InvalidateLayout();
            }
        }
    }

    /// <summary>
    /// Name of the sprite that will be overlayed on top of the right side of the control.
    /// </summary>
    public string OverlayRightSprite
    {
        get { return overlayRightSpriteName; }
        set
        {
            if (overlayRightSpriteName != value)
            {
                overlayRightSpriteName = value;
                InvalidateLayout();
            }
        }
    }

    /// <summary>
    /// Offset for the left overlay sprite in relative units.
    /// </summary>
    public Vector3 OverlayLeftOffset
    {
        get { return overlayLeftOffset; }
        set
        {
            if (overlayLeftOffset != value)
            {
                overlayLeftOffset = value;
                InvalidateLayout();
            }
        }
    }

    /// <summary>
    /// Offset for the right overlay sprite in relative units.
    /// </summary>
    public Vector3 OverlayRightOffset
    {
        get { return overlayRightOffset; }
        set
        {
            if (overlayRightOffset != value)
            {
                overlayRightOffset = value;
                InvalidateLayout();
            }
        }
    }

    /// <summary>
    /// Text to be put in the header.
    /// </summary>
    public string HeaderText
    {
        get { return headerText; }
        set
        {
            if (headerText != value)
            {
                headerText = value;
                InvalidateLayout();
            }
        }
    }

    /// <summary>
    /// Set of options determining what kind of background/overlays should be shown.
    /// </summary>
    public Options ViewOptions
    {
        set
        {
            if (options != value)
            {
                options = value;
                InvalidateLayout();
            }
        }
        get { return options; }
    }

    #region TextControlBase overrides

    /// <summary>
    /// A font change can resize the header label, so the whole layout is redone.
    /// </summary>
    protected override void InvalidateFont()
    {
        InvalidateLayout();
    }

    /// <summary>
    /// Re-running layout reassigns the current Atlas to the overlays and the header whenever they
    /// are shown.
    /// </summary>
    protected override void InvalidateAtlas()
    {
        InvalidateLayout();
    }

    #endregion

    #region Internal

    private void InvalidateLayout()
    {
        // Background
        background.RelativePosition = new Vector3(backgroundPadding.x, backgroundPadding.y, 0);
        // Example: Size 200x100 with padding (10, 5, 10, 5) puts the background at (10, 5) with a
        // size of 180x90.
        background.Width = Size.x - backgroundPadding.x - backgroundPadding.width;
        background.Height = Size.y - backgroundPadding.y - backgroundPadding.height;

        // Frame
        frame.Size = Size;
        
        // OverlayLeft
        if (overlayLeftSpriteName != null && (options & Options.OverlayLeft) != 0)
        {
            overlayLeft.Atlas = Atlas;
            overlayLeft.SpriteName = overlayLeftSpriteName;
            overlayLeft.IsVisible = true;
            overlayLeft.RelativePosition = overlayLeftOffset;
        }
        else
        {
            overlayLeft.IsVisible = false;
        }

        // OverlayRight
        if (overlayRightSpriteName != null && (options & Options.OverlayRight) != 0)
        {
            overlayRight.Atlas = Atlas;
            overlayRight.SpriteName = overlayRightSpriteName;
            overlayRight.IsVisible = true;
            // Aligns the overlay's right edge with the control's right edge. For example, Width
            // 300, overlay width 40 and offset (5, 0) give x = 265.
            overlayRight.RelativePosition = new Vector3(Width - overlayRight.Width, 0, 0) + overlayRightOffset;
        }
        else
        {
            overlayRight.IsVisible = false;
        }
        
        // Header
        if (headerSpriteName != null && headerText != null && headerText != string.Empty)
        {
            SetupLabel(headerLabel);

            // The label's size is read only after its text is set, because AutoSize derives the
            // size from the text.
            headerLabel.Text = headerText;
            headerLabel.IsVisible = true;
            // A negative y places the label above the control. Example: Width 300, a 100x20 label
            // and padding (12, 8, 12, 4) put the label at (100, -24).
            headerLabel.RelativePosition = new Vector3((Width - headerLabel.Width) / 2, -headerLabel.Height - headerPadding.height);
            
            header.Atlas = Atlas;
            header.SpriteName = headerSpriteName;
            header.IsVisible = true;
            // Continuing the example, the header is 124 wide at (88, -28). It extends 12 past the
            // label on each side and starts 4 above it. Its height is not changed here.
            header.Width = headerLabel.Width + headerPadding.x + headerPadding.width;
            header.RelativePosition = new Vector3((Width - header.Width) / 2, -headerLabel.Height - headerPadding.y);
        }
        else
        {
            header.IsVisible = false;
            headerLabel.IsVisible = false;
        }
    }
    #endregion
}
