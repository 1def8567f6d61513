/*
 * Builds and runs a full-screen credits popup: a dimming overlay, a centred window, a clipped area
 * in which a logo and localized credits text scroll upward without end, and a bottom row of link
 * buttons. The constructor builds the control tree first and then opens the popup. OnOpened fills
 * the text, stacks it under the logo, parks the credits panel just below the clipped area and
 * starts a linear tween that carries the panel above the top and restarts. OnClick dispatches by
 * control name: it kills that tween before closing, and hands the other buttons to UrlUtil.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using UI;
using Localization;
using Utils;


namespace UI
{   
    [UILayout("credits_popup")]
    public class CreditsPopup : UIPopupBase
    {

        /// <summary>
        /// Gap in pixels between the logo and the text, and between the clip area's bottom edge and
        /// the panel's start position; the layout also reuses it as the space between the contact
        /// and privacy buttons.
        /// </summary>
        private const float ScrollPadding = 10f;

        /// <summary>
        /// Seconds for one full pass of the credits from below the clip area to above it. The
        /// distance depends on the text height while the time stays fixed, so longer localized text
        /// scrolls faster.
        /// </summary>
        private const float ScrollDuration = 40f;

        public CreditsPopup() : base(true)
        {
            // The layout must exist before Open, since OnOpened looks up the label, logo and
            // panels by name with Find.
            InitializeControl();
            Open();
        }

        protected override void OnOpened()
        {
            var text = Find<dfLabel>("text");
            // Any {0} placeholder in the localized credits string receives the literal passed
            // here.
            text.Text = string.Format(LocalizationManager.String("credits"), "1.4.0");


            var credits = Find("credits");
            var logo = Find("logo");

            // The label sits just under the logo inside the credits panel; for example, a 200 px
            // tall logo puts the text at y = 210.
            text.RelativePosition = new Vector3(text.RelativePosition.x, logo.Height + ScrollPadding, 0f);

            var bg = Find("creditsContainer");
            // Starting the panel 10 px below the bottom of the clipping container keeps it out of
            // view at first; with the 460 px tall container built in the layout, it starts at y =
            // 470.
            credits.RelativePosition = new Vector3(credits.RelativePosition.x, bg.Height + ScrollPadding, 0f);

            // The logo is built hidden and shown only after the panel has been moved below the
            // visible area.
            logo.IsVisible = true;
            
            // The end y lifts the whole panel (logo, text and 20 px) above the container's top
            // edge; x is the label's x, which the layout keeps at 0 like the panel's. Example: a
            // 200 px logo and 1000 px of text give y = -1220, so each pass covers 470 + 1220 =
            // 1690 px in 40 s.
            var to = new Vector3(text.RelativePosition.x, -text.Height - logo.Height - 20, 0f);
            // Restart looping jumps back to the start position each time instead of reversing, and
            // the linear ease keeps the scroll speed constant.
            var parms = new TweenParms().Prop("RelativePosition", to)
                .Loops(int.MaxValue, LoopType.Restart)
                .Ease(EaseType.Linear);
            
            // The tween targets the credits panel itself, which is why the close handler kills
            // tweens on that same control.
            HOTween.To(credits, ScrollDuration, parms);
        }

        protected override void OnClick(dfControl source)
        {

            // Buttons are matched by the names set on each control in the layout, so renaming a
            // control there means changing its case here; unmatched names are ignored.
            switch (source.name) {

            case "closeButton":

                // Stops the looping scroll tween before closing, so it does not keep driving the
                // panel after the popup goes away.
                HOTween.Kill(Find("credits"));
                Close();

                break;

            case "contactButton":
                UrlUtil.OpenContactUsLink();
                break;
            case "privacyPolicyButton":
                UrlUtil.OpenPrivacyPolicyLink();
                break;
            case "facebookButton":
                UrlUtil.OpenFacebookAppLink();
                break;
            case "twitterButton":
                UrlUtil.OpenTwitterAppLink();
                break;
            }
        }

        /// <summary>
        /// Set during layout so the privacy button can take its position from this button.
        /// </summary>
        private UITextButton contactButton;

        #region View

        protected override void InitializeControl()
        {
            // Every listed classification builds the same universal layout; any other value
            // throws, so adding a classification needs a case here.
            switch (Assets.AssetClassificationUtil.Current) {
            case Assets.AssetClassification.Phone:
                __InitializeControl_Universal();
                break;
            case Assets.AssetClassification.Phone2x:
                __InitializeControl_Universal();
                break;
            case Assets.AssetClassification.PhoneWide:
                __InitializeControl_Universal();
                break;
            case Assets.AssetClassification.PhoneWide2x:
                __InitializeControl_Universal();
                break;
            case Assets.AssetClassification.Pad:
                __InitializeControl_Universal();
                break;
            case Assets.AssetClassification.Pad2x:
                __InitializeControl_Universal();
                break;
            default:
                throw new Exception("Current AssetClassification is not supported:" + Assets.AssetClassificationUtil.Current);
            }
        }

        /// <summary>
        /// Builds the whole control tree parent-first and assigns Root last; child sizes and
        /// positions are computed from sizes already set on their parents, so the order of the
        /// blocks matters. The * 100 / 100 factors scale by 100 percent and leave values unchanged.
        /// </summary>
        void __InitializeControl_Universal()
        {
            dfPanel creditsPopup_2 = UIManager.Instance.AddControl<dfPanel>();
            dfAtlas dfAtlas_18 = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
            creditsPopup_2.Atlas = dfAtlas_18;
            creditsPopup_2.AllowSignalEvents = false;
            creditsPopup_2.name = "creditsPopup";
            creditsPopup_2.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100;
            creditsPopup_2.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100;
            creditsPopup_2.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            dfSlicedSprite overlay_3 = creditsPopup_2.AddControl<dfSlicedSprite>();
            overlay_3.Atlas = dfAtlas_18;
            overlay_3.AllowSignalEvents = false;
            overlay_3.SpriteName = "background-3";
            overlay_3.name = "overlay";
            overlay_3.Width = creditsPopup_2.Width * 100 / 100;
            overlay_3.Height = creditsPopup_2.Height * 100 / 100;
            overlay_3.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            dfPanel mainContainer_3 = creditsPopup_2.AddControl<dfPanel>();
            mainContainer_3.Atlas = dfAtlas_18;
            mainContainer_3.AllowSignalEvents = false;
            mainContainer_3.name = "mainContainer";
            mainContainer_3.Width = 800;
            mainContainer_3.Height = 580;
            mainContainer_3.Pivot = dfPivotPoint.MiddleCenter;
            // Centres the 800 x 580 window and pushes it 30 px down; for example, on a 1024 x 768
            // classified screen it lands at (112, 124).
            mainContainer_3.RelativePosition = new Vector3(
                ((creditsPopup_2.Width - mainContainer_3.Width) / 2), 
                ((creditsPopup_2.Height - mainContainer_3.Height) / 2) + 30, 
                0);

            UIWindowBackground windowBackground_3 = mainContainer_3.AddControl<UIWindowBackground>();
            windowBackground_3.Atlas = dfAtlas_18;
            dfFontBase WalibiHolland_38_3 = (Resources.Load("UI/WalibiHolland-38") as GameObject).GetComponent<dfFontBase>();
            windowBackground_3.Font = WalibiHolland_38_3;
            windowBackground_3.AllowSignalEvents = false;
            windowBackground_3.TextColor = new Color32(255,246,110,255);
            windowBackground_3.TextOutline = true;
            windowBackground_3.TextOutlineSize = 2;
            windowBackground_3.TextOutlineColor = new Color32(255,93,150,255);
            windowBackground_3.BackgroundSprite = "background-2";
            windowBackground_3.FrameSprite = "window-frame";
            windowBackground_3.HeaderSprite = "window-header";
            windowBackground_3.OverlayLeftSprite = "window-overlay-left";
            windowBackground_3.OverlayRightSprite = "window-overlay-right";
            windowBackground_3.HeaderPadding = new Rect(60, 14, 60, -6);
            windowBackground_3.BackgroundPadding = new Rect(30, 18, 30, 75);
            windowBackground_3.OverlayLeftOffset = new Vector3(-7, -31);
            windowBackground_3.OverlayRightOffset = new Vector3(7, -28);
            windowBackground_3.name = "windowBackground";
            windowBackground_3.HeaderText = LocalizationManager.Instance.GetString("CREDITS");
            windowBackground_3.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
            windowBackground_3.Anchor = dfAnchorStyle.All;
            windowBackground_3.Width = mainContainer_3.Width * 100 / 100;
            windowBackground_3.Height = mainContainer_3.Height * 100 / 100;
            windowBackground_3.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            UIButton closeButton_3 = mainContainer_3.AddControl<UIButton>();
            closeButton_3.Atlas = dfAtlas_18;
            dfFontBase WalibiHolland_32_3 = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
            closeButton_3.Font = WalibiHolland_32_3;
            closeButton_3.AllowSignalEvents = false;
            closeButton_3.BackgroundSprite = "button-skin-up-small";
            closeButton_3.PressedSprite = "button-skin-down-small";
            closeButton_3.IconSprite = "icon-cross-small";
            closeButton_3.IconOffset = new Vector2(15, 14);
            closeButton_3.name = "closeButton";
            // The button's right edge ends 6 px past the window's right edge and its top sits 12
            // px above the window, so it overlaps the frame corner.
            closeButton_3.RelativePosition = new Vector3(
                (mainContainer_3.Width - closeButton_3.Width) - -6, 
                -12, 
                0);

            dfPanel creditsContainer_3 = mainContainer_3.AddControl<dfPanel>();
            creditsContainer_3.Atlas = dfAtlas_18;
            creditsContainer_3.AllowSignalEvents = false;
            creditsContainer_3.name = "creditsContainer";
            // Clipping hides the scrolling credits panel wherever it lies outside this 700 x 460
            // area (800 - 100 by 580 - 120), which is what keeps the start and end positions set
            // in OnOpened out of view.
            creditsContainer_3.ClipChildren = true;
            creditsContainer_3.Width = mainContainer_3.Width - 50 - 50;
            creditsContainer_3.Height = mainContainer_3.Height - 30 - 90;
            creditsContainer_3.RelativePosition = new Vector3(
                50, 
                30, 
                0);

            dfPanel credits_3 = creditsContainer_3.AddControl<dfPanel>();
            credits_3.Atlas = dfAtlas_18;
            credits_3.AllowSignalEvents = false;
            credits_3.name = "credits";
            // Only the width is set; the scroll distance in OnOpened comes from the logo and text
            // heights, not from this panel's height.
            credits_3.Width = creditsContainer_3.Width * 100 / 100;
            credits_3.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            dfTextureSprite logo_3 = credits_3.AddControl<dfTextureSprite>();
            logo_3.IsInteractive = false;
            logo_3.AllowSignalEvents = false;
            logo_3.Texture = Resources.Load("UI/BigWigLogoCredits") as Texture;
            logo_3.name = "logo";
            // Stays hidden until OnOpened has placed the text and the panel.
            logo_3.IsVisible = false;
            logo_3.RelativePosition = new Vector3(
                (credits_3.Width - logo_3.Width) / 2, 
                0, 
                0);

            dfLabel text_3 = credits_3.AddControl<dfLabel>();
            text_3.IsInteractive = false;
            text_3.Atlas = dfAtlas_18;
            text_3.Font = WalibiHolland_32_3;
            text_3.AllowSignalEvents = false;
            text_3.AutoSize = false;
            text_3.Color = new Color32(255,255,255,255);
            text_3.DisabledColor = new Color32(255,255,255,255);
            text_3.Outline = false;
            text_3.OutlineSize = 2;
            text_3.OutlineColor = new Color32(255,93,150,255);
            text_3.name = "text";
            // Left empty here; OnOpened fills it with the formatted credits string.
            text_3.Text = string.Empty;
            text_3.WordWrap = true;
            // With word wrap at the panel width and AutoHeight, the label's Height follows the
            // wrapped text, and OnOpened reads that height to size the scroll.
            text_3.AutoHeight = true;
            text_3.TextAlignment = TextAlignment.Center;
            text_3.Width = credits_3.Width * 100 / 100;
            text_3.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            UITextButton contactButton_3 = mainContainer_3.AddControl<UITextButton>();
            // Stored before positioning so the privacy button below can take its x from this
            // button's right edge.
            contactButton = contactButton_3;
            contactButton_3.Atlas = dfAtlas_18;
            contactButton_3.Font = WalibiHolland_32_3;
            contactButton_3.AllowSignalEvents = false;
            contactButton_3.TextColor = new Color32(255, 246, 110, 255);
            contactButton_3.TextOutline = true;
            contactButton_3.TextOutlineSize = 2;
            contactButton_3.TextOutlineColor = new Color32(255, 93, 150, 255);
            contactButton_3.BackgroundSprite = "button-oval-skin-up";
            contactButton_3.PressedSprite = "button-oval-skin-down";
            contactButton_3.Padding = new RectOffset(
                30, 
                30, 
                4, 
                0);
            contactButton_3.name = "contactButton";
            contactButton_3.Text = LocalizationManager.Instance.GetString("CONTACT_US");
            // Bottom-left of the window, 8 px above its bottom edge, the same vertical rule the
            // other buttons in this row use.
            contactButton_3.RelativePosition = new Vector3(
                0, 
                mainContainer_3.Height - contactButton_3.Height - 8, 
                0);

            UITextButton privacyPolicyButton_3 = mainContainer_3.AddControl<UITextButton>();
            privacyPolicyButton_3.Atlas = dfAtlas_18;
            privacyPolicyButton_3.Font = WalibiHolland_32_3;
            privacyPolicyButton_3.AllowSignalEvents = false;
            privacyPolicyButton_3.TextColor = new Color32(255, 246, 110, 255);
            privacyPolicyButton_3.TextOutline = true;
            privacyPolicyButton_3.TextOutlineSize = 2;
            privacyPolicyButton_3.TextOutlineColor = new Color32(255, 93, 150, 255);
            privacyPolicyButton_3.BackgroundSprite = "button-oval-skin-up";
            privacyPolicyButton_3.PressedSprite = "button-oval-skin-down";
            privacyPolicyButton_3.Padding = new RectOffset(
                30, 
                30, 
                4, 
                0);
            privacyPolicyButton_3.name = "privacyPolicyButton";
            privacyPolicyButton_3.Text = LocalizationManager.Instance.GetString("PRIVACY");
            // Placed 10 px to the right of the contact button, reusing ScrollPadding as the gap,
            // so this x depends on the contact button's width.
            privacyPolicyButton_3.RelativePosition = new Vector3(
                (contactButton.RelativePosition.x + contactButton.Width) + ScrollPadding,
                mainContainer_3.Height - privacyPolicyButton_3.Height - 8, 
                0);

            UIButton facebookButton_3 = mainContainer_3.AddControl<UIButton>();
            facebookButton_3.Atlas = dfAtlas_18;
            facebookButton_3.Font = WalibiHolland_32_3;
            facebookButton_3.AllowSignalEvents = false;
            facebookButton_3.BackgroundSprite = "button-skin-up";
            facebookButton_3.PressedSprite = "button-skin-down";
            facebookButton_3.IconSprite = "icon-facebook";
            facebookButton_3.IconOffset = new Vector2(5, 4);
            facebookButton_3.name = "facebookButton";
            // Sits 80 px left of the window's right edge, leaving room for the twitter button,
            // which is placed flush right below.
            facebookButton_3.RelativePosition = new Vector3(
                (mainContainer_3.Width - facebookButton_3.Width) - 80,
                mainContainer_3.Height - facebookButton_3.Height - 8,
                0);

            UIButton twitterButton_3 = mainContainer_3.AddControl<UIButton>();
            twitterButton_3.Atlas = dfAtlas_18;
            twitterButton_3.Font = WalibiHolland_32_3;
            twitterButton_3.AllowSignalEvents = false;
            twitterButton_3.BackgroundSprite = "button-skin-up";
            twitterButton_3.PressedSprite = "button-skin-down";
            twitterButton_3.IconSprite = "icon-twitter";
            twitterButton_3.IconOffset = new Vector2(5, 4);
            twitterButton_3.name = "twitterButton";
            twitterButton_3.RelativePosition = new Vector3(
                (mainContainer_3.Width - twitterButton_3.Width), 
                mainContainer_3.Height - twitterButton_3.Height - 8, 
                0);

            // Assigned only after every child exists, so the popup's root is the fully built tree.
            Root = creditsPopup_2;
        }
        #endregion
    }
}
