using System;

using UnityEngine;

using Localization;

using Assets;

using UI;

namespace Game.UI
{
	public partial class FirstDayStartPopup
	{
		/// <summary>
		/// Every supported classification uses the same universal layout. Any other value throws,
		/// so a new classification needs its own case.
		/// </summary>
		protected override void InitializeControl()
		{
			switch (AssetClassificationUtil.Current) {
				case AssetClassification.Phone:
					__InitializeControl_Universal ();
					break;

				case AssetClassification.Phone2x:
					__InitializeControl_Universal ();
					break;

				case AssetClassification.PhoneWide:
					__InitializeControl_Universal ();
					break;

				case AssetClassification.PhoneWide2x:
					__InitializeControl_Universal ();
					break;

				case AssetClassification.Pad:
					__InitializeControl_Universal ();
					break;

				case AssetClassification.Pad2x:
					__InitializeControl_Universal ();
					break;


				default:
					throw new Exception ("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
			}

		}

		/// <summary>
		/// Builds the control tree. The base class looks controls up by the name strings set here,
		/// so renaming one breaks Setup or OnClick.
		/// </summary>
		private void __InitializeControl_Universal()
		{
			var __dfPanel__0 = UIManager.Instance.AddControl<dfPanel> ();
			var __atlas = (Resources.Load ("UI/UIAtlas") as GameObject).GetComponent<dfAtlas> ();
			__dfPanel__0.Atlas = __atlas;
			__dfPanel__0.AllowSignalEvents = false;
			__dfPanel__0.name = "dayStartPopup";
			// The expression width * 100 / 100 is 100% of the screen, so the full-screen overlay
			// blocks input to whatever lies behind it.
			__dfPanel__0.Width = AssetClassificationUtil.ClassifiedScreenWidth * 100.00000f / 100f;
			__dfPanel__0.Height = AssetClassificationUtil.ClassifiedScreenHeight * 100.00000f / 100f;
			__dfPanel__0.RelativePosition = new Vector3 ((0.00000f), (0.00000f), (0.00000f));
			var __dfSlicedSprite__1 = __dfPanel__0.AddControl<dfSlicedSprite> ();
			__dfSlicedSprite__1.Atlas = __atlas;
			__dfSlicedSprite__1.AllowSignalEvents = false;
			__dfSlicedSprite__1.SpriteName = "background-3";
			__dfSlicedSprite__1.name = "overlay";
			__dfSlicedSprite__1.Width = __dfPanel__0.Width * 100.00000f / 100f;
			__dfSlicedSprite__1.Height = __dfPanel__0.Height * 100.00000f / 100f;
			__dfSlicedSprite__1.RelativePosition = new Vector3 ((0.00000f), (0.00000f), (0.00000f));
			var __dfPanel__2 = __dfPanel__0.AddControl<dfPanel> ();
			__dfPanel__2.IsInteractive = false;
			__dfPanel__2.Atlas = __atlas;
			__dfPanel__2.AllowSignalEvents = false;
			__dfPanel__2.name = "mainContainer";
			__dfPanel__2.Width = 800.00000f;
			__dfPanel__2.Height = 350.00000f;
			__dfPanel__2.Pivot = dfPivotPoint.MiddleCenter;
			// The window is centred with a 15 px downward shift. On an 1136x640 screen this gives
			// x = (1136-800)/2 = 168 and y = (640-350)/2 + 15 = 160.
			__dfPanel__2.RelativePosition = new Vector3 ((__dfPanel__0.Width - __dfPanel__2.Width) / 2f, ((__dfPanel__0.Height - __dfPanel__2.Height) / 2f) + (15.00000f), (0.00000f));
			var uiWindowBackground = __dfPanel__2.AddControl<UIWindowBackground> ();
			uiWindowBackground.IsInteractive = false;
			uiWindowBackground.Atlas = __atlas;
			var __font = (Resources.Load ("UI/IxdadorHolland-38") as GameObject).GetComponent<dfFontBase> ();
			uiWindowBackground.Font = __font;
			uiWindowBackground.AllowSignalEvents = false;
			uiWindowBackground.TextColor = new Color32 (255, 246, 110, 255);
			uiWindowBackground.TextOutline = true;
			uiWindowBackground.TextOutlineSize = 2;
			uiWindowBackground.TextOutlineColor = new Color32 (255, 93, 150, 255);
			uiWindowBackground.BackgroundSprite = "background-1";
			uiWindowBackground.FrameSprite = "window-frame";
			uiWindowBackground.HeaderSprite = "window-header";
			uiWindowBackground.OverlayLeftSprite = "window-overlay-left";
			uiWindowBackground.OverlayRightSprite = "window-overlay-right";
			uiWindowBackground.HeaderPadding = new Rect ((60.00000f), (14.00000f), (60.00000f), (-6.00000f));
			uiWindowBackground.BackgroundPadding = new Rect ((30.00000f), (18.00000f), (30.00000f), (75.00000f));
			uiWindowBackground.OverlayLeftOffset = new Vector3 ((-7.00000f), (-31.00000f));
			uiWindowBackground.OverlayRightOffset = new Vector3 ((7.00000f), (-28.00000f));
			uiWindowBackground.name = "windowBackground";
			uiWindowBackground.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
			uiWindowBackground.Width = __dfPanel__2.Width * 100.00000f / 100f;
			uiWindowBackground.Height = __dfPanel__2.Height * 100.00000f / 100f;
			uiWindowBackground.RelativePosition = new Vector3 ((0.00000f), (0.00000f), (0.00000f));
			var __dfSlicedSprite__4 = __dfPanel__2.AddControl<dfSlicedSprite> ();
			__dfSlicedSprite__4.IsInteractive = false;
			__dfSlicedSprite__4.Atlas = __atlas;
			__dfSlicedSprite__4.AllowSignalEvents = false;
			__dfSlicedSprite__4.SpriteName = "text-background-oval";
			__dfSlicedSprite__4.name = "challengeTextBackground";
			__dfSlicedSprite__4.Width = 390.00000f;
			__dfSlicedSprite__4.Height = 46.00000f;
			__dfSlicedSprite__4.RelativePosition = new Vector3 ((355.00000f), (200.00000f), (0.00000f));
			var uiSpriteGlintFX__5 = __dfPanel__2.AddControl<SpriteGlintFx> ();
			uiSpriteGlintFX__5.Atlas = __atlas;
			uiSpriteGlintFX__5.AllowSignalEvents = false;
			uiSpriteGlintFX__5.SpriteName = "icon-coin-small";
			uiSpriteGlintFX__5.name = "goalCoinsIcon";
			uiSpriteGlintFX__5.RelativePosition = new Vector3 ((355.00000f), (40.00000f), (0.00000f));
			var uiSpriteGlintFX__6 = __dfPanel__2.AddControl<SpriteGlintFx> ();
			uiSpriteGlintFX__6.Atlas = __atlas;
			uiSpriteGlintFX__6.AllowSignalEvents = false;
			uiSpriteGlintFX__6.SpriteName = "icon-coin-small";
			uiSpriteGlintFX__6.name = "expertGoalCoinsIcon";
			uiSpriteGlintFX__6.RelativePosition = new Vector3 ((355.00000f), (120.00000f), (0.00000f));
			var __dfLabel__7 = __dfPanel__2.AddControl<dfLabel> ();
			__dfLabel__7.IsInteractive = false;
			__dfLabel__7.Atlas = __atlas;
			var __font1 = (Resources.Load ("UI/IxdadorHolland-32") as GameObject).GetComponent<dfFontBase> ();
			__dfLabel__7.Font = __font1;
			// The width of an auto-sized label depends on its text. The text is set before the
			// position is computed, so the label's right edge sits 455 px from the container's
			// right edge, at x = 800 - 455 = 345. The goal values start at x = 400.
			__dfLabel__7.AllowSignalEvents = false;
			__dfLabel__7.AutoSize = true;
			__dfLabel__7.Color = new Color32 (255, 246, 110, 255);
			__dfLabel__7.DisabledColor = new Color32 (255, 246, 110, 255);
			__dfLabel__7.Outline = true;
			__dfLabel__7.OutlineSize = 2;
			__dfLabel__7.OutlineColor = new Color32 (255, 93, 150, 255);
			__dfLabel__7.Text = LocalizationManager.Instance.GetString("GOAL_PREFIX");
			__dfLabel__7.RelativePosition = new Vector3 ((__dfPanel__2.Width - __dfLabel__7.Width) - 455.00000f, (50.00000f), (0.00000f));
			var __dfLabel__8 = __dfPanel__2.AddControl<dfLabel> ();
			__dfLabel__8.IsInteractive = false;
			__dfLabel__8.Atlas = __atlas;
			__dfLabel__8.Font = __font1;
			__dfLabel__8.AllowSignalEvents = false;
			__dfLabel__8.AutoSize = true;
			__dfLabel__8.Color = new Color32 (255, 246, 110, 255);
			__dfLabel__8.DisabledColor = new Color32 (255, 246, 110, 255);
			__dfLabel__8.Outline = true;
			__dfLabel__8.OutlineSize = 2;
			__dfLabel__8.OutlineColor = new Color32 (255, 93, 150, 255);
			__dfLabel__8.Text = LocalizationManager.Instance.GetString("EXPERT_GOAL_PREFIX");
			__dfLabel__8.RelativePosition = new Vector3 ((__dfPanel__2.Width - __dfLabel__8.Width) - 455.00000f, (130.00000f), (0.00000f));
			var prefixLabel__9 = __dfPanel__2.AddControl<dfLabel> ();
			// The field is stored because the positions of the hint button and the hint bubble are
			// computed from this label's x.
			challengePrefixLabel = prefixLabel__9;
			prefixLabel__9.IsInteractive = false;
			prefixLabel__9.Atlas = __atlas;
			prefixLabel__9.Font = __font1;
			prefixLabel__9.AllowSignalEvents = false;
			prefixLabel__9.AutoSize = true;
			prefixLabel__9.Color = new Color32 (255, 246, 110, 255);
			prefixLabel__9.DisabledColor = new Color32 (255, 246, 110, 255);
			prefixLabel__9.Outline = true;
			prefixLabel__9.OutlineSize = 2;
			prefixLabel__9.OutlineColor = new Color32 (255, 93, 150, 255);
			prefixLabel__9.Text = LocalizationManager.Instance.GetString("CHALLENGE_PREFIX");
			prefixLabel__9.RelativePosition = new Vector3 ((__dfPanel__2.Width - prefixLabel__9.Width) - 455.00000f, (210.00000f), (0.00000f));
			var __dfLabel__10 = __dfPanel__2.AddControl<dfLabel> ();
			__dfLabel__10.IsInteractive = false;
			__dfLabel__10.Atlas = __atlas;
			__dfLabel__10.Font = __font1;
			__dfLabel__10.AllowSignalEvents = false;
			__dfLabel__10.AutoSize = true;
			__dfLabel__10.Color = new Color32 (255, 246, 110, 255);
			__dfLabel__10.DisabledColor = new Color32 (255, 246, 110, 255);
			__dfLabel__10.Outline = true;
			__dfLabel__10.OutlineSize = 2;
			__dfLabel__10.OutlineColor = new Color32 (255, 93, 150, 255);
			__dfLabel__10.name = "goalLabel";
			__dfLabel__10.RelativePosition = new Vector3 ((400.00000f), (50.00000f), (0.00000f));
			var __dfLabel__11 = __dfPanel__2.AddControl<dfLabel> ();
			__dfLabel__11.IsInteractive = false;
			__dfLabel__11.Atlas = __atlas;
			__dfLabel__11.Font = __font1;
			__dfLabel__11.AllowSignalEvents = false;
			__dfLabel__11.AutoSize = true;
			__dfLabel__11.Color = new Color32 (255, 246, 110, 255);
			__dfLabel__11.DisabledColor = new Color32 (255, 246, 110, 255);
			__dfLabel__11.Outline = true;
			__dfLabel__11.OutlineSize = 2;
			__dfLabel__11.OutlineColor = new Color32 (255, 93, 150, 255);
			__dfLabel__11.name = "expertGoalLabel";
			__dfLabel__11.RelativePosition = new Vector3 ((400.00000f), (130.00000f), (0.00000f));
			var __dfPanel__12 = __dfPanel__2.AddControl<dfPanel> ();
			__dfPanel__12.IsInteractive = false;
			__dfPanel__12.Atlas = __atlas;
			__dfPanel__12.AllowSignalEvents = false;
			__dfPanel__12.name = "challengeDescriptionContainer";
			// The description may be wider than 370 px. Clipping hides the overflow, and Setup
			// scrolls the label inside this panel.
			__dfPanel__12.ClipChildren = true;
			__dfPanel__12.Width = 370.00000f;
			__dfPanel__12.Height = 46.00000f;
			__dfPanel__12.RelativePosition = new Vector3 ((365.00000f), (200.00000f), (0.00000f));
			var __dfLabel__13 = __dfPanel__12.AddControl<dfLabel> ();
			__dfLabel__13.IsInteractive = false;
			__dfLabel__13.Atlas = __atlas;
			__dfLabel__13.Font = __font1;
			__dfLabel__13.AllowSignalEvents = false;
			__dfLabel__13.AutoSize = true;
			__dfLabel__13.Color = new Color32 (255, 255, 255, 255);
			__dfLabel__13.DisabledColor = new Color32 (255, 255, 255, 255);
			__dfLabel__13.Outline = false;
			__dfLabel__13.OutlineSize = 2;
			__dfLabel__13.OutlineColor = new Color32 (255, 93, 150, 255);
			__dfLabel__13.name = "challengeDescriptionLabel";
			__dfLabel__13.RelativePosition = new Vector3 ((0.00000f), (10.00000f), (0.00000f));
			var __UIButton__14 = __dfPanel__2.AddControl<UIButton> ();
			__UIButton__14.Atlas = __atlas;
			__UIButton__14.Font = __font1;
			__UIButton__14.AllowSignalEvents = false;
			__UIButton__14.BackgroundSprite = "button-challenge-hint-skin-up";
			__UIButton__14.PressedSprite = "button-challenge-hint-skin-up";
			__UIButton__14.name = "challengeHintButton";
			// Placed 64 px to the left of the challenge prefix, at y = 110. Setup shows the button
			// only when the day has a hint.
			__UIButton__14.RelativePosition = new Vector3 (challengePrefixLabel.RelativePosition.x - (64.00000f), (110.00000f), (0.00000f));
			var __UIButton__15 = __dfPanel__2.AddControl<UIButton> ();
			__UIButton__15.Atlas = __atlas;
			__UIButton__15.Font = __font1;
			__UIButton__15.AllowSignalEvents = false;
			__UIButton__15.BackgroundSprite = "button-skin-up-large";
			__UIButton__15.PressedSprite = "button-skin-down-large";
			__UIButton__15.IconSprite = "icon-play-large";
			__UIButton__15.IconOffset = new Vector2 ((22.00000f), (20.00000f));
			__UIButton__15.name = "playButton";
			// Subtracting -26 puts the play button 26 px below the container's bottom edge,
			// overlapping the window frame.
			__UIButton__15.RelativePosition = new Vector3 ((__dfPanel__2.Width - __UIButton__15.Width) / 2f, (__dfPanel__2.Height - __UIButton__15.Height) - (-26.00000f), (0.00000f));
			var __dfPanel__16 = __dfPanel__2.AddControl<dfPanel> ();
			__dfPanel__16.IsInteractive = false;
			__dfPanel__16.Atlas = __atlas;
			__dfPanel__16.AllowSignalEvents = false;
			// The bubble starts hidden. Only the challengeHintButton click in OnClick shows it,
			// and any click hides it again.
			__dfPanel__16.name = "challengeHint";
			// Only the width is fixed. Setup copies this width to the hint label, and the height
			// then follows the wrapped text.
			__dfPanel__16.Width = 400.00000f;
			__dfPanel__16.Pivot = dfPivotPoint.MiddleCenter;
			__dfPanel__16.IsVisible = false;
			__dfPanel__16.RelativePosition = new Vector3 (challengePrefixLabel.RelativePosition.x - (74.00000f), (180.00000f), (0.00000f));
			var __dfSlicedSprite__17 = __dfPanel__16.AddControl<dfSlicedSprite> ();
			__dfSlicedSprite__17.IsInteractive = false;
			__dfSlicedSprite__17.Atlas = __atlas;
			__dfSlicedSprite__17.AllowSignalEvents = false;
			__dfSlicedSprite__17.name = "challengeHintBackground";
			__dfSlicedSprite__17.SpriteName = "hint-background";
			__dfSlicedSprite__17.RelativePosition = new Vector3 ((0.00000f), (0.00000f), (0.00000f));
			var __dfSprite__18 = __dfPanel__16.AddControl<dfSprite> ();
			__dfSprite__18.IsInteractive = false;
			__dfSprite__18.Atlas = __atlas;
			__dfSprite__18.AllowSignalEvents = false;
			__dfSprite__18.name = "challengeHintTail";
			__dfSprite__18.SpriteName = "hint-tail";
			// A negative y moves the tail above the bubble's top edge.
			__dfSprite__18.RelativePosition = new Vector3 ((30.00000f), (-15.00000f), (0.00000f));
			var __dfLabel__19 = __dfPanel__16.AddControl<dfLabel> ();
			__dfLabel__19.IsInteractive = false;
			__dfLabel__19.Atlas = __atlas;
			var __font2 = (Resources.Load ("UI/SpeechBubbleFont") as GameObject).GetComponent<dfFontBase> ();
			__dfLabel__19.Font = __font2;
			__dfLabel__19.AllowSignalEvents = false;
			__dfLabel__19.AutoSize = false;
			// The label colour here is fully transparent, with alpha 0.
			__dfLabel__19.Color = new Color32 (0, 0, 0, 0);
			__dfLabel__19.DisabledColor = new Color32 (0, 0, 0, 0);
			__dfLabel__19.Outline = false;
			__dfLabel__19.OutlineSize = 2;
			__dfLabel__19.OutlineColor = new Color32 (255, 93, 150, 255);
			__dfLabel__19.name = "challengeHintLabel";
			__dfLabel__19.AutoHeight = true;
			__dfLabel__19.WordWrap = true;
			__dfLabel__19.TextAlignment = TextAlignment.Center;
			__dfLabel__19.Padding = new RectOffset (15, 15, 15, 15);
			__dfLabel__19.RelativePosition = new Vector3 ((0.00000f), (0.00000f), (0.00000f));
			// Assigned last so that Root points to a fully built tree. Lookups by name in the base
			// class are expected to start from Root.
			Root = __dfPanel__0;
		}
	}
}
