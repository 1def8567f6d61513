using System;
using Assets;
using Localization;
using UI;
using UnityEngine;

namespace Game.UI
{
	public partial class UpgradeItemPopup
	{
		protected override void InitializeControl()
		{
			switch(AssetClassificationUtil.Current)
			{
				case AssetClassification.Phone:
				{
					this.__InitializeControl_Universal();
					break;
				}
				case AssetClassification.Phone2x:
				{
					this.__InitializeControl_Universal();
					break;
				}
				case AssetClassification.PhoneWide:
				{
					this.__InitializeControl_Universal();
					break;
				}
				case AssetClassification.PhoneWide2x:
				{
					this.__InitializeControl_Universal();
					break;
				}
				case AssetClassification.Pad:
				{
					this.__InitializeControl_Universal();
					break;
				}
				case AssetClassification.Pad2x:
				{
					this.__InitializeControl_Universal();
					break;
				}
				default: throw new Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
			}
		}
		
		private void __InitializeControl_Universal()
		{
			dfPanel control0 = UIManager.Instance.AddControl<dfPanel>();
			dfAtlas atlas0 = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
			control0.Atlas = atlas0;
			control0.AllowSignalEvents = false;
			control0.name = "upgradeItemPopup";
			control0.Width = 440;
			control0.Height = 290;
			control0.RelativePosition = new Vector3(0, 0, 0);
			dfPanel control1 = control0.AddControl<dfPanel>();
			control1.Atlas = atlas0;
			control1.AllowSignalEvents = false;
			control1.name = "mainContainer";
			control1.Pivot = dfPivotPoint.MiddleCenter;
			control1.Width = control0.Width * 100 / 100;
			control1.Height = control0.Height * 100 / 100;
			control1.RelativePosition = new Vector3(0, 0, 0);
			UIWindowBackground control2 = control1.AddControl<UIWindowBackground>();
			control2.Atlas = atlas0;
			dfFontBase font0 = (Resources.Load("UI/WalibiHolland-38") as GameObject).GetComponent<dfFontBase>();
			control2.Font = font0;
			control2.AllowSignalEvents = false;
			control2.TextColor = new Color32(255, 246, 110, 255);
			control2.TextOutline = true;
			control2.TextOutlineSize = 2;
			control2.TextOutlineColor = new Color32(255, 93, 150, 255);
			control2.BackgroundSprite = "background-1";
			control2.FrameSprite = "window-frame";
			control2.HeaderSprite = "window-header";
			control2.OverlayLeftSprite = "window-overlay-left";
			control2.OverlayRightSprite = "window-overlay-right";
			control2.HeaderPadding = new Rect(60, 14, 60, -6);
			control2.BackgroundPadding = new Rect(30, 18, 30, 75);
			control2.OverlayLeftOffset = new Vector3(-7, -31);
			control2.OverlayRightOffset = new Vector3(7, -28);
			control2.Width = control1.Width * 100 / 100;
			control2.Height = control1.Height * 100 / 100;
			control2.RelativePosition = new Vector3(0, 0, 0);
			dfLabel control3 = control1.AddControl<dfLabel>();
			control3.IsInteractive = false;
			control3.Atlas = atlas0;
			dfFontBase font1 = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
			control3.Font = font1;
			control3.AllowSignalEvents = false;
			control3.AutoSize = true;
			control3.Color = new Color32(255, 246, 110, 255);
			control3.DisabledColor = new Color32(255, 246, 110, 255);
			control3.Outline = true;
			control3.OutlineSize = 2;
			control3.OutlineColor = new Color32(255, 93, 150, 255);
			control3.name = "descriptionLabel";
			control3.WordWrap = true;
			control3.TextAlignment = TextAlignment.Center;
			control3.AutoHeight = true;
			control3.Width = control1.Width - 45 - 45;
			control3.RelativePosition = new Vector3(45, 35, 0);
			UIButton control4 = control1.AddControl<UIButton>();
			control4.Atlas = atlas0;
			control4.Font = font1;
			control4.AllowSignalEvents = false;
			control4.BackgroundSprite = "button-skin-up-small";
			control4.PressedSprite = "button-skin-down-small";
			control4.IconSprite = "icon-cross-small";
			control4.IconOffset = new Vector2(15, 14);
			control4.name = "closeButton";
			control4.RelativePosition = new Vector3(control1.Width - control4.Width - -6, -12, 0);
			dfPanel control5 = control1.AddControl<dfPanel>();
			control5.IsInteractive = false;
			control5.Atlas = atlas0;
			control5.AllowSignalEvents = false;
			control5.name = "priceContainer";
			control5.Width = 203;
			control5.Height = 85;
			control5.Pivot = dfPivotPoint.MiddleCenter;
			control5.RelativePosition = new Vector3((control1.Width - control5.Width) / 2, control1.Height - control5.Height - 5, 0);
			UIButton control6 = control5.AddControl<UIButton>();
			control6.Atlas = atlas0;
			control6.Font = font1;
			control6.AllowSignalEvents = false;
			control6.BackgroundSprite = "button-tag-skin-up-large";
			control6.PressedSprite = "button-tag-skin-up-large";
			control6.Pivot = dfPivotPoint.MiddleCenter;
			control6.name = "purchaseButton";
			control6.RelativePosition = new Vector3(0, 0, 0);
			SpriteGlintFx control7 = control5.AddControl<SpriteGlintFx>();
			control7.IsInteractive = false;
			control7.Atlas = atlas0;
			control7.AllowSignalEvents = false;
			control7.name = "coinOnlyPriceIcon";
			control7.SpriteName = "icon-coin-small";
			control7.RelativePosition = new Vector3(10, control5.Height - control7.Height - 22, 0);
			SpriteGlintFx control8 = control5.AddControl<SpriteGlintFx>();
			control8.IsInteractive = false;
			control8.Atlas = atlas0;
			control8.AllowSignalEvents = false;
			control8.name = "crystalOnlyPriceIcon";
			control8.SpriteName = "icon-crystal-small";
			control8.RelativePosition = new Vector3(10, control5.Height - control8.Height - 22, 0);
			SpriteGlintFx control9 = control5.AddControl<SpriteGlintFx>();
			control9.IsInteractive = false;
			control9.Atlas = atlas0;
			control9.AllowSignalEvents = false;
			control9.name = "coinPriceIcon";
			control9.SpriteName = "icon-coin-small";
			control9.RelativePosition = new Vector3(12, control5.Height - control9.Height - 44, 0);
			SpriteGlintFx control10 = control5.AddControl<SpriteGlintFx>();
			control10.IsInteractive = false;
			control10.Atlas = atlas0;
			control10.AllowSignalEvents = false;
			control10.name = "crystalPriceIcon";
			control10.SpriteName = "icon-crystal-small";
			control10.RelativePosition = new Vector3(6, control5.Height - control10.Height - 0, 0);
			dfLabel control11 = control5.AddControl<dfLabel>();
			control11.IsInteractive = false;
			control11.Atlas = atlas0;
			control11.Font = font1;
			control11.AllowSignalEvents = false;
			control11.AutoSize = true;
			control11.Color = new Color32(255, 246, 110, 255);
			control11.DisabledColor = new Color32(255, 246, 110, 255);
			control11.Outline = true;
			control11.OutlineSize = 2;
			control11.OutlineColor = new Color32(255, 93, 150, 255);
			control11.name = "coinOnlyPriceLabel";
			control11.RelativePosition = new Vector3(55, control5.Height - control11.Height - 24, 0);
			dfLabel control12 = control5.AddControl<dfLabel>();
			control12.IsInteractive = false;
			control12.Atlas = atlas0;
			control12.Font = font1;
			control12.AllowSignalEvents = false;
			control12.AutoSize = true;
			control12.Color = new Color32(255, 246, 110, 255);
			control12.DisabledColor = new Color32(255, 246, 110, 255);
			control12.Outline = true;
			control12.OutlineSize = 2;
			control12.OutlineColor = new Color32(255, 93, 150, 255);
			control12.name = "crystalOnlyPriceLabel";
			control12.RelativePosition = new Vector3(55, control5.Height - control12.Height - 24, 0);
			dfLabel control13 = control5.AddControl<dfLabel>();
			control13.IsInteractive = false;
			control13.Atlas = atlas0;
			control13.Font = font1;
			control13.AllowSignalEvents = false;
			control13.AutoSize = true;
			control13.Color = new Color32(255, 246, 110, 255);
			control13.DisabledColor = new Color32(255, 246, 110, 255);
			control13.Outline = true;
			control13.OutlineSize = 2;
			control13.OutlineColor = new Color32(255, 93, 150, 255);
			control13.name = "coinPriceLabel";
			control13.RelativePosition = new Vector3(55, control5.Height - control13.Height - 43, 0);
			dfLabel control14 = control5.AddControl<dfLabel>();
			control14.IsInteractive = false;
			control14.Atlas = atlas0;
			control14.Font = font1;
			control14.AllowSignalEvents = false;
			control14.AutoSize = true;
			control14.Color = new Color32(255, 246, 110, 255);
			control14.DisabledColor = new Color32(255, 246, 110, 255);
			control14.Outline = true;
			control14.OutlineSize = 2;
			control14.OutlineColor = new Color32(255, 93, 150, 255);
			control14.name = "crystalPriceLabel";
			control14.RelativePosition = new Vector3(55, control5.Height - control14.Height - 9, 0);
			dfLabel control15 = control5.AddControl<dfLabel>();
			control15.IsInteractive = false;
			control15.Atlas = atlas0;
			control15.Font = font1;
			control15.AllowSignalEvents = false;
			control15.AutoSize = false;
			control15.Color = new Color32(255, 246, 110, 255);
			control15.DisabledColor = new Color32(255, 246, 110, 255);
			control15.Outline = true;
			control15.OutlineSize = 2;
			control15.OutlineColor = new Color32(255, 93, 150, 255);
			control15.name = "soldLabel";
			control15.Text = LocalizationManager.Instance.GetString("SOLD");
			control15.AutoHeight = true;
			control15.TextAlignment = TextAlignment.Center;
			control15.Width = control5.Width - 8 - 47;
			control15.RelativePosition = new Vector3(8, (control5.Height - control15.Height) / 2, 0);
			this.Root = control0;
		}
	}
}
