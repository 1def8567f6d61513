/*
 * Shows a full-screen popup with a localized rate-us message and three buttons: rate, later and
 * no. The constructor builds the control tree and opens it immediately. The layout uses fixed
 * pixel offsets inside a 500 by 400 container centered on the classified screen. OnClick maps the
 * clicked control's name to one of three shared close results, so the names given in the layout
 * must match the names in its switch.
 */
using System;
using Assets;
using UnityEngine;

namespace UI
{
    [UILayoutAttribute("rate_us_popup")]
    public class RateUsPopup : UIPopupBase
    {
        /// <summary>
        /// One shared result instance per button, passed to Close by OnClick.
        /// </summary>
        public static readonly CloseResult RateResult = new CloseResult("rate");
        public static readonly CloseResult NoResult = new CloseResult("no");
        public static readonly CloseResult LaterResult = new CloseResult("later");

        /// <summary>
        /// The layout is built before Open is called, so creating the popup is enough to show it.
        /// </summary>
        public RateUsPopup()
            : base(true) 
        {
            InitializeControl();

            Open(0);
        }

        /// <summary>
        /// Every listed classification uses the same layout; any other value throws.
        /// </summary>
        protected override void InitializeControl()
        {
            switch (AssetClassificationUtil.Current)
            {
                case AssetClassification.Phone:
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.Phone2x:
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.PhoneWide:
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.PhoneWide2x:
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.Pad:
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.Pad2x:
                    __InitializeControl_Universal();
                    break;
                // Throw exception for unsupported assetclassification
                default:
                    throw new Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
            }

        }

        private void __InitializeControl_Universal()
        {
            {
                dfPanel popupPanel = UIManager.Instance.AddControl<dfPanel>();
                dfAtlas atlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
                popupPanel.Atlas = atlas;
                popupPanel.AllowSignalEvents = false;
                popupPanel.name = "rateUsPopup";
                // The panel and overlay span the full classified screen size; the
                // times-100-over-100 factors leave the value unchanged.
                popupPanel.Width = AssetClassificationUtil.ClassifiedScreenWidth * 100f / 100f;
                popupPanel.Height = AssetClassificationUtil.ClassifiedScreenHeight * 100f / 100f;
                popupPanel.RelativePosition = new Vector3(0, 0, 0);
                {
                    dfSlicedSprite overlay = popupPanel.AddControl<dfSlicedSprite>();
                    overlay.Atlas = atlas;
                    overlay.AllowSignalEvents = false;
                    overlay.SpriteName = "background-3";
                    overlay.name = "overlay";
                    overlay.Width = popupPanel.Width * 100f/100f;
                    overlay.Height = popupPanel.Height * 100f / 100f;
                    overlay.RelativePosition = new Vector3(0, 0, 0);
                }
                {
                    dfPanel mainContainer = popupPanel.AddControl<dfPanel>();
                    mainContainer.Atlas = atlas;
                    mainContainer.AllowSignalEvents = false;
                    mainContainer.name = "mainContainer";
                    mainContainer.Width = 500;
                    mainContainer.Height = 400;
                    mainContainer.Pivot = dfPivotPoint.MiddleCenter;
                    // Centers the 500 by 400 container: on a 1024 by 768 classified screen it sits
                    // at (262, 184).
                    mainContainer.RelativePosition = new Vector3((popupPanel.Width - mainContainer.Width)/2, (popupPanel.Height - mainContainer.Height)/2, 0);
                    {
                        // Window frame filling the container and anchored on all sides, with both
                        // overlay sprites enabled through ViewOptions.
                        UIWindowBackground windowBackground = mainContainer.AddControl<UIWindowBackground>();
                        windowBackground.Atlas = atlas;
                        dfFontBase headerFont = (Resources.Load("UI/IxdadorHolland-38") as GameObject).GetComponent<dfFontBase>();
                        windowBackground.Font = headerFont;
                        windowBackground.AllowSignalEvents = false;
                        windowBackground.TextColor = new Color32((byte)255, (byte)246, (byte)110, (byte)255);
                        windowBackground.TextOutline = true;
                        windowBackground.TextOutlineSize = (int)2;
                        windowBackground.TextOutlineColor = new Color32((byte)255, (byte)93, (byte)150, (byte)255);
                        windowBackground.BackgroundSprite = "background-1";
                        windowBackground.FrameSprite = "window-frame";
                        windowBackground.HeaderSprite = "window-header";
                        windowBackground.OverlayLeftSprite = "window-overlay-left";
                        windowBackground.OverlayRightSprite = "window-overlay-right";
                        windowBackground.HeaderPadding = new Rect(60f, 14f, 60f, -6f);
                        windowBackground.BackgroundPadding = new Rect(30f, 18f, 30f, 75f);
                        windowBackground.OverlayLeftOffset = new Vector3(-7f, -31f);
                        windowBackground.OverlayRightOffset = new Vector3(7f, -28f);
                        windowBackground.name = "windowBackground";
                        // Combining both flags shows the left and right overlay sprites, placed by
                        // the offsets set just above.
                        windowBackground.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
                        windowBackground.Anchor = dfAnchorStyle.All;
                        windowBackground.Width = mainContainer.Width*100f / 100f;
                        windowBackground.Height = mainContainer.Height*100f / 100f;
                        windowBackground.RelativePosition = new Vector3(0, 0, 0);
                    }
                    {
                        // The message fills the container minus 40 on each side, 30 at the top and
                        // 90 at the bottom. That gives 420 by 280 at (40, 30) and leaves the
                        // bottom strip for the text buttons.
                        dfLabel messageLabel = mainContainer.AddControl<dfLabel>();
                        messageLabel.IsInteractive = false;
                        messageLabel.Atlas = atlas;
                        dfFontBase textFont = (Resources.Load("UI/IxdadorHolland-32") as GameObject).GetComponent<dfFontBase>();
                        messageLabel.Font = textFont;
                        messageLabel.AllowSignalEvents = false;
                        messageLabel.AutoSize = false;
                        messageLabel.Color = new Color32((byte)255, (byte)246, (byte)110, (byte)255);
                        messageLabel.DisabledColor = new Color32((byte)255, (byte)246, (byte)110, (byte)255);
                        messageLabel.Outline = true;
                        messageLabel.OutlineSize = (int)2;
                        messageLabel.OutlineColor = new Color32((byte)255, (byte)93, (byte)150, (byte)255);
                        messageLabel.name = "messageLabel";
                        // Text comes from the localization table under this key, so the visible
                        // wording changes with the current language.
                        messageLabel.Text = Localization.LocalizationManager.Instance.GetString("rate_us_text");
                        messageLabel.WordWrap = true;
                        messageLabel.TextAlignment = TextAlignment.Center;
                        messageLabel.VerticalAlignment = dfVerticalAlignment.Middle;
                        messageLabel.Width = mainContainer.Width - 40 - 40;
                        messageLabel.Height = mainContainer.Height - 30 - 90;
                        messageLabel.RelativePosition = new Vector3(40, 30, 0);
                    
                    {
                        // The buttons are built inside the message label's block so they can reuse
                        // the textFont loaded there.
                        UIButton noButton = mainContainer.AddControl<UIButton>();
                        noButton.Atlas = atlas;
                        noButton.Font = textFont;
                        noButton.AllowSignalEvents = false;
                        noButton.BackgroundSprite = "button-skin-up-small";
                        noButton.PressedSprite = "button-skin-down-small";
                        noButton.IconSprite = "icon-cross-small";
                        noButton.IconOffset = new Vector2(15f, 14f);
                        noButton.name = "noButton";
                        // Subtracting -6 adds 6, so the no button sits 6 units past the
                        // container's right edge and 12 above its top.
                        noButton.RelativePosition = new Vector3(mainContainer.Width - noButton.Width - -6, -12, 0);
                    }
                    {
                        // Rate and later share the same skins, font, colors and padding and differ
                        // only in name, text and position.
                        UITextButton rateButton = mainContainer.AddControl<UITextButton>();
                        rateButton.Atlas = atlas;
                        rateButton.Font = textFont;
                        rateButton.AllowSignalEvents = false;
                        rateButton.TextColor = new Color32((byte)255, (byte)246, (byte)110, (byte)255);
                        rateButton.TextOutline = true;
                        rateButton.TextOutlineSize = (int)2;
                        rateButton.TextOutlineColor = new Color32((byte)255, (byte)93, (byte)150, (byte)255);
                        rateButton.BackgroundSprite = "button-oval-skin-up";
                        rateButton.PressedSprite = "button-oval-skin-down";
                        rateButton.Padding = new RectOffset((int)30, (int)30, (int)4, (int)0);
                        rateButton.name = "rateButton";
                        rateButton.Text = Localization.LocalizationManager.Instance.GetString("RATE");
                        // The rate button sits at the bottom right, overhanging the right edge by
                        // 10 and raised 10 from the bottom edge.
                        rateButton.RelativePosition = new Vector3(mainContainer.Width - rateButton.Width - -10, mainContainer.Height - rateButton.Height - 10, 0);
                    }
                    {
                        UITextButton laterButton = mainContainer.AddControl<UITextButton>();
                        laterButton.Atlas = atlas;
                        laterButton.Font = textFont;
                        laterButton.AllowSignalEvents = false;
                        laterButton.TextColor = new Color32((byte)255, (byte)246, (byte)110, (byte)255);
                        laterButton.TextOutline = true;
                        laterButton.TextOutlineSize = (int)2;
                        laterButton.TextOutlineColor = new Color32((byte)255, (byte)93, (byte)150, (byte)255);
                        laterButton.BackgroundSprite = "button-oval-skin-up";
                        laterButton.PressedSprite = "button-oval-skin-down";
                        laterButton.Padding = new RectOffset((int)30, (int)30, (int)4, (int)0);
                        laterButton.name = "laterButton";
                        laterButton.Text = Localization.LocalizationManager.Instance.GetString("LATER");
                        // The later button mirrors it at the bottom left, 10 units past the
                        // container's left edge.
                        laterButton.RelativePosition = new Vector3(-10, mainContainer.Height - laterButton.Height - 10, 0);
                    }
                    }
                }
                // Root is set only after all children are attached, so the whole tree is complete
                // when the constructor calls Open.
                Root = popupPanel;
            }
        }

        /// <summary>
        /// Dispatches on the control name set in the layout. A name that matches no case leaves the
        /// popup open.
        /// </summary>
        protected override void OnClick(dfControl source)
        {
            switch (source.name)
            {
                case "rateButton":
                    Close(RateResult);
                    break;

                case "noButton":
                    Close(NoResult);
                    break;

                case "laterButton":
                    Close(LaterResult);
                    break;
            }
        }
    }
}
