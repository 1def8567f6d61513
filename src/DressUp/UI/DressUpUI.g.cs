using System;
using Assets;
using UI;
using UnityEngine;

namespace DressUp.UI
{
	public partial class DressUpUI
	{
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
				default:
					throw new Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
			}
		}

		private void __InitializeControl_Universal()
		{
			dfPanel dressUpUI = UIManager.Instance.AddControl<dfPanel>();
			dfAtlas atlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
			dfFontBase font = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
			dressUpUI.Atlas = atlas;
			dressUpUI.AllowSignalEvents = false;
			dressUpUI.name = "dressUpUI";
			dressUpUI.Width = AssetClassificationUtil.ClassifiedScreenWidth;
			dressUpUI.Height = AssetClassificationUtil.ClassifiedScreenHeight;
			dressUpUI.RelativePosition = new Vector3(0, 0, 0);
			//
			// dragArea: the whole screen under the other controls, which are added after it and
			// so take the touches over it. It signals its mouse events to the UIDragGesture.
			//
			dfPanel dragArea = dressUpUI.AddControl<dfPanel>();
			dragArea.Atlas = atlas;
			dragArea.AllowSignalEvents = true;
			dragArea.name = "dragArea";
			dragArea.Width = dressUpUI.Width;
			dragArea.Height = dressUpUI.Height;
			dragArea.RelativePosition = new Vector3(0, 0, 0);
			//
			// exitButton
			//
			UIButton exitButton = dressUpUI.AddControl<UIButton>();
			exitButton.Atlas = atlas;
			exitButton.Font = font;
			exitButton.AllowSignalEvents = false;
			exitButton.BackgroundSprite = "button-skin-up";
			exitButton.PressedSprite = "button-skin-down";
			exitButton.IconSprite = "icon-continue";
			exitButton.IconOffset = new Vector2(17, 18);
			exitButton.name = "exitButton";
			exitButton.RelativePosition = new Vector3(dressUpUI.Width - exitButton.Width - 10, 10, 0);
			//
			// fundsContainer
			//
			dfPanel fundsContainer = dressUpUI.AddControl<dfPanel>();
			fundsContainer.IsInteractive = false;
			fundsContainer.Atlas = atlas;
			fundsContainer.AllowSignalEvents = false;
			fundsContainer.name = "fundsContainer";
			fundsContainer.Width = 220;
			fundsContainer.Height = 130;
			fundsContainer.RelativePosition = new Vector3(15, 10, 0);
			{
				dfSlicedSprite coinsPanel = fundsContainer.AddControl<dfSlicedSprite>();
				coinsPanel.IsInteractive = false;
				coinsPanel.Atlas = atlas;
				coinsPanel.AllowSignalEvents = false;
				coinsPanel.SpriteName = "button-oval-skin-up-small";
				coinsPanel.name = "coinsPanel";
				coinsPanel.Width = 220;
				coinsPanel.RelativePosition = new Vector3(0, 0, 0);
				dfSlicedSprite crystalsPanel = fundsContainer.AddControl<dfSlicedSprite>();
				crystalsPanel.IsInteractive = false;
				crystalsPanel.Atlas = atlas;
				crystalsPanel.AllowSignalEvents = false;
				crystalsPanel.SpriteName = "button-oval-skin-up-small";
				crystalsPanel.name = "crystalsPanel";
				crystalsPanel.Width = 220;
				// The crystal row sits 65 pixels below the coin row, as in the shop.
				crystalsPanel.RelativePosition = new Vector3(0, 65, 0);
				SpriteGlintFx coinGlintIcon = fundsContainer.AddControl<SpriteGlintFx>();
				coinGlintIcon.IsInteractive = false;
				coinGlintIcon.Atlas = atlas;
				coinGlintIcon.AllowSignalEvents = false;
				coinGlintIcon.SpriteName = "icon-coin";
				coinGlintIcon.RelativePosition = new Vector3(-2, 3, 0);
				SpriteGlintFx crystalGlintIcon = fundsContainer.AddControl<SpriteGlintFx>();
				crystalGlintIcon.IsInteractive = false;
				crystalGlintIcon.Atlas = atlas;
				crystalGlintIcon.AllowSignalEvents = false;
				crystalGlintIcon.SpriteName = "icon-crystal";
				crystalGlintIcon.RelativePosition = new Vector3(-4, 68, 0);
				dfLabel coinAmountLabel = fundsContainer.AddControl<dfLabel>();
				coinAmountLabel.IsInteractive = false;
				coinAmountLabel.Atlas = atlas;
				coinAmountLabel.Font = font;
				coinAmountLabel.AllowSignalEvents = false;
				coinAmountLabel.AutoSize = true;
				coinAmountLabel.Color = new Color32(255, 246, 110, 255);
				coinAmountLabel.DisabledColor = new Color32(255, 246, 110, 255);
				coinAmountLabel.Outline = true;
				coinAmountLabel.OutlineSize = 2;
				coinAmountLabel.OutlineColor = new Color32(255, 93, 150, 255);
				coinAmountLabel.name = "coinAmountLabel";
				coinAmountLabel.RelativePosition = new Vector3(50, 20, 0);
				dfLabel crystalAmountLabel = fundsContainer.AddControl<dfLabel>();
				crystalAmountLabel.IsInteractive = false;
				crystalAmountLabel.Atlas = atlas;
				crystalAmountLabel.Font = font;
				crystalAmountLabel.AllowSignalEvents = false;
				crystalAmountLabel.AutoSize = true;
				crystalAmountLabel.Color = new Color32(255, 246, 110, 255);
				crystalAmountLabel.DisabledColor = new Color32(255, 246, 110, 255);
				crystalAmountLabel.Outline = true;
				crystalAmountLabel.OutlineSize = 2;
				crystalAmountLabel.OutlineColor = new Color32(255, 93, 150, 255);
				crystalAmountLabel.name = "crystalAmountLabel";
				crystalAmountLabel.RelativePosition = new Vector3(50, 85, 0);
			}
			//
			// itemContainer: the window on the right, leaving the avatar in view on the left.
			//
			dfPanel itemContainer = dressUpUI.AddControl<dfPanel>();
			itemContainer.Atlas = atlas;
			itemContainer.AllowSignalEvents = false;
			itemContainer.name = "itemContainer";
			itemContainer.Width = 420;
			itemContainer.Height = 400;
			itemContainer.RelativePosition = new Vector3(dressUpUI.Width - itemContainer.Width - 10, dressUpUI.Height - itemContainer.Height - 10, 0);
			{
				UIWindowBackground background = itemContainer.AddControl<UIWindowBackground>();
				background.Atlas = atlas;
				background.Font = (Resources.Load("UI/WalibiHolland-38") as GameObject).GetComponent<dfFontBase>();
				background.AllowSignalEvents = false;
				background.TextColor = new Color32(255, 246, 110, 255);
				background.TextOutline = true;
				background.TextOutlineSize = 2;
				background.TextOutlineColor = new Color32(255, 93, 150, 255);
				background.BackgroundSprite = "background-1";
				background.FrameSprite = "window-frame";
				background.HeaderSprite = "window-header";
				background.OverlayLeftSprite = "window-overlay-left";
				background.OverlayRightSprite = "window-overlay-right";
				background.HeaderPadding = new Rect(60, 14, 60, -6);
				background.BackgroundPadding = new Rect(30, 18, 30, 75);
				background.OverlayLeftOffset = new Vector3(-7, -31, 0);
				background.OverlayRightOffset = new Vector3(7, -28, 0);
				background.Width = itemContainer.Width;
				background.Height = itemContainer.Height;
				background.RelativePosition = new Vector3(0, 0, 0);
				// The text is the selected tab's name, set and centred again by ShowTab.
				dfLabel titleLabel = itemContainer.AddControl<dfLabel>();
				titleLabel.IsInteractive = false;
				titleLabel.Atlas = atlas;
				titleLabel.Font = font;
				titleLabel.AllowSignalEvents = false;
				titleLabel.AutoSize = true;
				titleLabel.Color = new Color32(255, 246, 110, 255);
				titleLabel.DisabledColor = new Color32(255, 246, 110, 255);
				titleLabel.Outline = true;
				titleLabel.OutlineSize = 2;
				titleLabel.OutlineColor = new Color32(255, 93, 150, 255);
				titleLabel.name = "titleLabel";
				titleLabel.RelativePosition = new Vector3(0, 30, 0);
				// One tab per AvatarPropType, in a row 4 pixels apart that fills the window's width; the selected tab shows the
				// pressed skin.
				string[] tabNames = { "bodyTabButton", "headwearTabButton", "headAccessoryTabButton", "neckwearTabButton", "footwearTabButton" };
				string[] tabIcons = { "icon-avatar-body", "icon-avatar-headwear", "icon-avatar-head-accessory", "icon-avatar-neckwear", "icon-avatar-footwear" };
				float tabX = 2;
				for (int i = 0; i < tabNames.Length; i++)
				{
					UIButton tabButton = itemContainer.AddControl<UIButton>();
					tabButton.Atlas = atlas;
					tabButton.Font = font;
					tabButton.AllowSignalEvents = false;
					tabButton.BackgroundSprite = "button-skin-up";
					tabButton.PressedSprite = "button-skin-down";
					tabButton.IconSprite = tabIcons[i];
					tabButton.IconOffset = new Vector2(13, 13);
					tabButton.name = tabNames[i];
					tabButton.RelativePosition = new Vector3(tabX, 75, 0);
					tabX += tabButton.Width + 4;
				}
				UIList itemList = itemContainer.AddControl<UIList>();
				itemList.Atlas = atlas;
				itemList.AllowSignalEvents = false;
				itemList.name = "itemList";
				itemList.Height = 130f;
				itemList.ItemRendererWidth = 120f;
				itemList.ItemRendererHeight = 120f;
				itemList.FlowDirection = dfScrollPanel.LayoutDirection.Horizontal;
				itemList.Width = itemContainer.Width - 40 - 40;
				itemList.RelativePosition = new Vector3(40, 160, 0);
				dfPanel priceContainer = itemContainer.AddControl<dfPanel>();
				priceContainer.IsInteractive = false;
				priceContainer.Atlas = atlas;
				priceContainer.AllowSignalEvents = false;
				priceContainer.name = "priceContainer";
				priceContainer.Width = 203f;
				priceContainer.Height = 85f;
				priceContainer.Pivot = dfPivotPoint.MiddleCenter;
				priceContainer.RelativePosition = new Vector3((itemContainer.Width - priceContainer.Width) / 2f, itemContainer.Height - priceContainer.Height - 15, 0);
				{
					// The whole tag is the purchase button; the price icons and labels on it are
					// not interactive, so taps on them reach the button.
					UIButton purchaseButton = priceContainer.AddControl<UIButton>();
					purchaseButton.Atlas = atlas;
					purchaseButton.Font = font;
					purchaseButton.AllowSignalEvents = false;
					purchaseButton.BackgroundSprite = "button-tag-skin-up-large";
					purchaseButton.PressedSprite = "button-tag-skin-up-large";
					purchaseButton.Pivot = dfPivotPoint.MiddleCenter;
					purchaseButton.name = "purchaseButton";
					purchaseButton.Width = priceContainer.Width;
					purchaseButton.Height = priceContainer.Height;
					purchaseButton.RelativePosition = new Vector3(0, 0, 0);
					SpriteGlintFx coinPriceIcon = priceContainer.AddControl<SpriteGlintFx>();
					coinPriceIcon.IsInteractive = false;
					coinPriceIcon.Atlas = atlas;
					coinPriceIcon.AllowSignalEvents = false;
					coinPriceIcon.name = "coinPriceIcon";
					coinPriceIcon.SpriteName = "icon-coin-small";
					coinPriceIcon.RelativePosition = new Vector3(12, 6, 0);
					SpriteGlintFx crystalPriceIcon = priceContainer.AddControl<SpriteGlintFx>();
					crystalPriceIcon.IsInteractive = false;
					crystalPriceIcon.Atlas = atlas;
					crystalPriceIcon.AllowSignalEvents = false;
					crystalPriceIcon.name = "crystalPriceIcon";
					crystalPriceIcon.SpriteName = "icon-crystal-small";
					crystalPriceIcon.RelativePosition = new Vector3(12, 44, 0);
					dfLabel coinPriceLabel = priceContainer.AddControl<dfLabel>();
					coinPriceLabel.IsInteractive = false;
					coinPriceLabel.Atlas = atlas;
					coinPriceLabel.Font = font;
					coinPriceLabel.AllowSignalEvents = false;
					coinPriceLabel.AutoSize = true;
					coinPriceLabel.Color = new Color32(255, 246, 110, 255);
					coinPriceLabel.DisabledColor = new Color32(255, 246, 110, 255);
					coinPriceLabel.Outline = true;
					coinPriceLabel.OutlineSize = 2;
					coinPriceLabel.OutlineColor = new Color32(255, 93, 150, 255);
					coinPriceLabel.name = "coinPriceLabel";
					coinPriceLabel.RelativePosition = new Vector3(55, 8, 0);
					dfLabel crystalPriceLabel = priceContainer.AddControl<dfLabel>();
					crystalPriceLabel.IsInteractive = false;
					crystalPriceLabel.Atlas = atlas;
					crystalPriceLabel.Font = font;
					crystalPriceLabel.AllowSignalEvents = false;
					crystalPriceLabel.AutoSize = true;
					crystalPriceLabel.Color = new Color32(255, 246, 110, 255);
					crystalPriceLabel.DisabledColor = new Color32(255, 246, 110, 255);
					crystalPriceLabel.Outline = true;
					crystalPriceLabel.OutlineSize = 2;
					crystalPriceLabel.OutlineColor = new Color32(255, 93, 150, 255);
					crystalPriceLabel.name = "crystalPriceLabel";
					crystalPriceLabel.RelativePosition = new Vector3(55, 46, 0);
					dfLabel ownedLabel = priceContainer.AddControl<dfLabel>();
					ownedLabel.IsInteractive = false;
					ownedLabel.Atlas = atlas;
					ownedLabel.Font = font;
					ownedLabel.AllowSignalEvents = false;
					ownedLabel.AutoSize = false;
					ownedLabel.Color = new Color32(255, 246, 110, 255);
					ownedLabel.DisabledColor = new Color32(255, 246, 110, 255);
					ownedLabel.Outline = true;
					ownedLabel.OutlineSize = 2;
					ownedLabel.OutlineColor = new Color32(255, 93, 150, 255);
					ownedLabel.name = "ownedLabel";
					ownedLabel.AutoHeight = true;
					ownedLabel.TextAlignment = UnityEngine.TextAlignment.Center;
					ownedLabel.Width = priceContainer.Width - 16;
					ownedLabel.RelativePosition = new Vector3(8, (priceContainer.Height - ownedLabel.Height) / 2f, 0);
				}
			}
			// Root is set last, after every child exists, since Setup finds the controls through it.
			Root = dressUpUI;
		}
	}
}
