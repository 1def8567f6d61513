/*
 * Builds a modal popup that offers the starter pack and runs its in-app purchase through the store
 * service. The constructor builds the layout for the supported screen classes, then opens the
 * popup. Clicks are routed by control name, either to closing the popup or to starting a purchase.
 * A purchase subscribes three store handlers, shows the activity indicator and sets a flag that
 * makes later clicks be ignored. Whichever outcome handler runs calls ShowResult, which undoes all
 * three steps and shows a message popup as a child. Whenever a child closes while the profile
 * holds the pack, the static StarterPackPurchased event is raised.
 */
using Assets;
using System;
using UnityEngine;
using Events; using Localization; using Saves;
using Services.Store;
using Utils;

namespace UI {
	[UILayout("starter_pack_popup")]
	public class StarterPackPopup : UIPopupBase {
		/// <summary>
		/// Set true in PurchaseItem just before the store call and cleared in ShowResult. While it
		/// is true, OnClick ignores every click, so the popup cannot be closed and a second
		/// purchase cannot be started while one is pending.
		/// </summary>
		private Boolean isPurchasing;

		/// <summary>
		/// The layout is built first, so Root is already assigned when Open(0) runs.
		/// </summary>
		public StarterPackPopup() : base(true) {
			InitializeControl();
			Open(0);
		}

		#region Layout

		/// <summary>
		/// All six phone and pad classifications share one universal layout. Any other
		/// classification throws, so the popup cannot be constructed on such a device.
		/// </summary>
		protected override void InitializeControl() {
			switch (AssetClassificationUtil.Current) {
				case AssetClassification.Phone:
				case AssetClassification.Phone2x:
				case AssetClassification.PhoneWide:
				case AssetClassification.PhoneWide2x:
				case AssetClassification.Pad:
				case AssetClassification.Pad2x:
					__InitializeControl_Universal();
					break;
				default:
					throw new Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
			}
		}

		/// <summary>
		/// Loads a prefab by its resource path and returns the requested component from it. If the
		/// path does not resolve to a GameObject, the as cast yields null and the GetComponent call
		/// throws a NullReferenceException.
		/// </summary>
		private static T LoadResource<T>(string path) where T : Component {
			return (Resources.Load(path) as GameObject).GetComponent<T>();
		}

		/// <summary>
		/// Adds one item caption with a fixed width of 150. Word wrap and auto height make longer
		/// localized text grow downward instead of wider. The x and y values are relative to the
		/// container passed in.
		/// </summary>
		private static void AddItemLabel(dfPanel container, dfAtlas atlas, dfFontBase font, string textKey, float x, float y) {
			dfLabel label = container.AddControl<dfLabel>();
			label.IsInteractive = false;
			label.Atlas = atlas;
			label.Font = font;
			label.AllowSignalEvents = false;
			label.AutoSize = false;
			label.Color = new Color32(255, 255, 255, 255);
			label.DisabledColor = new Color32(255, 255, 255, 255);
			label.Outline = false;
			label.OutlineSize = 2;
			label.OutlineColor = new Color32(255, 93, 150, 255);
			label.Width = 150f;
			label.WordWrap = true;
			label.AutoHeight = true;
			label.Text = LocalizationManager.Instance.GetString(textKey);
			label.RelativePosition = new Vector3(x, y, 0f);
		}

		/// <summary>
		/// Applies the shared yellow text with a pink outline used by the headings and value
		/// labels. With autoSize false, the caller must set Width and word wrap itself, as the top
		/// seller, offer and best buy labels do.
		/// </summary>
		private static void ApplyTitleStyle(dfLabel label, dfAtlas atlas, dfFontBase font, bool autoSize) {
			label.IsInteractive = false;
			label.Atlas = atlas;
			label.Font = font;
			label.AllowSignalEvents = false;
			label.AutoSize = autoSize;
			label.Color = new Color32(255, 246, 110, 255);
			label.DisabledColor = new Color32(255, 246, 110, 255);
			label.Outline = true;
			label.OutlineSize = 2;
			label.OutlineColor = new Color32(255, 93, 150, 255);
		}

		/// <summary>
		/// Builds the control tree: a full-screen root holds the overlay and an 840 by 580
		/// container, and everything else is placed relative to that container. Root is assigned
		/// only after the whole tree is built.
		/// </summary>
		private void __InitializeControl_Universal() {
			dfPanel root = UIManager.Instance.AddControl<dfPanel>();
			dfAtlas uiAtlas = LoadResource<dfAtlas>("UI/UIAtlas");
			root.Atlas = uiAtlas;
			root.AllowSignalEvents = false;
			root.name = "helpPopup";
			root.Width = AssetClassificationUtil.ClassifiedScreenWidth;
			root.Height = AssetClassificationUtil.ClassifiedScreenHeight;
			root.RelativePosition = new Vector3(0f, 0f, 0f);

			dfSlicedSprite overlay = root.AddControl<dfSlicedSprite>();
			overlay.Atlas = uiAtlas;
			overlay.AllowSignalEvents = false;
			overlay.SpriteName = "background-3";
			overlay.name = "overlay";
			overlay.Width = root.Width;
			overlay.Height = root.Height;
			overlay.RelativePosition = new Vector3(0f, 0f, 0f);

			dfPanel container = root.AddControl<dfPanel>();
			container.Atlas = uiAtlas;
			container.AllowSignalEvents = false;
			container.name = "mainContainer";
			container.Width = 840f;
			container.Height = 580f;
			container.Pivot = dfPivotPoint.MiddleCenter;
			// Centers the container on the screen, then moves it 30 down. For example, on a 1024
			// by 768 root: x = (1024 - 840) / 2 = 92 and y = (768 - 580) / 2 + 30 = 124.
			container.RelativePosition = new Vector3((root.Width - container.Width) / 2f, (root.Height - container.Height) / 2f + 30f, 0f);

			UIWindowBackground windowBackground = container.AddControl<UIWindowBackground>();
			windowBackground.Atlas = uiAtlas;
			windowBackground.Font = LoadResource<dfFontBase>("UI/WalibiHolland-38");
			windowBackground.AllowSignalEvents = false;
			windowBackground.TextColor = new Color32(255, 246, 110, 255);
			windowBackground.TextOutline = true;
			windowBackground.TextOutlineSize = 2;
			windowBackground.TextOutlineColor = new Color32(255, 93, 150, 255);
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
			windowBackground.HeaderText = LocalizationManager.Instance.GetString("STARTER_PACK");
			windowBackground.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
			windowBackground.Anchor = dfAnchorStyle.All;
			// The window background fills the whole container and is anchored on all sides, so it
			// follows the container's size.
			windowBackground.Width = container.Width;
			windowBackground.Height = container.Height;
			windowBackground.RelativePosition = new Vector3(0f, 0f, 0f);

			dfSprite itemsSprite = container.AddControl<dfSprite>();
			itemsSprite.IsInteractive = false;
			dfAtlas starterPackAtlas = LoadResource<dfAtlas>("UI/StarterPackAtlas");
			itemsSprite.Atlas = starterPackAtlas;
			itemsSprite.AllowSignalEvents = false;
			itemsSprite.SpriteName = "items";
			// Centered horizontally from the sprite's width as read at this point, and placed 90
			// below the container's top edge.
			itemsSprite.RelativePosition = new Vector3((container.Width - itemsSprite.Width) / 2f, 90f, 0f);

			dfSprite tagSprite = container.AddControl<dfSprite>();
			tagSprite.IsInteractive = false;
			tagSprite.Atlas = starterPackAtlas;
			tagSprite.AllowSignalEvents = false;
			tagSprite.SpriteName = "tag";
			tagSprite.RelativePosition = new Vector3(644f, 0f, 0f);

			dfSprite badgeSprite = container.AddControl<dfSprite>();
			badgeSprite.IsInteractive = false;
			badgeSprite.Atlas = uiAtlas;
			badgeSprite.AllowSignalEvents = false;
			badgeSprite.SpriteName = "badge";
			badgeSprite.RelativePosition = new Vector3(-46f, -30f, 0f);

			dfFontBase itemFont = LoadResource<dfFontBase>("UI/WalibiHolland-24");
			// Six captions in a grid of two rows of three: the columns are at x 95, 320 and 545,
			// 225 apart, and the rows are at y 110 and 280.
			AddItemLabel(container, uiAtlas, itemFont, "pack_item.jar_of_crystals", 95f, 110f);
			AddItemLabel(container, uiAtlas, itemFont, "pack_item.rocket_racer30", 320f, 110f);
			AddItemLabel(container, uiAtlas, itemFont, "pack_item.extra_table", 545f, 110f);
			AddItemLabel(container, uiAtlas, itemFont, "pack_item.telly_o", 95f, 280f);
			AddItemLabel(container, uiAtlas, itemFont, "pack_item.feisty_fireplace", 320f, 280f);
			AddItemLabel(container, uiAtlas, itemFont, "pack_item.amazing_juggles", 545f, 280f);

			dfFontBase titleFont = LoadResource<dfFontBase>("UI/WalibiHolland-32");

			dfLabel topSellerLabel = container.AddControl<dfLabel>();
			ApplyTitleStyle(topSellerLabel, uiAtlas, titleFont, false);
			topSellerLabel.Width = 160f;
			topSellerLabel.WordWrap = true;
			topSellerLabel.AutoHeight = true;
			topSellerLabel.TextAlignment = TextAlignment.Center;
			topSellerLabel.Text = LocalizationManager.Instance.GetString("TOP_SELLER");
			topSellerLabel.Pivot = dfPivotPoint.MiddleCenter;
			// A negative x puts this label past the container's left edge, next to the badge at
			// (-46, -30). The middle-center pivot makes the 15 degree z rotation turn the label
			// about its center.
			topSellerLabel.RelativePosition = new Vector3(-38f, 22f, 0f);
			topSellerLabel.transform.localEulerAngles = new Vector3(0f, 0f, 15f);

			dfLabel offerLabel = container.AddControl<dfLabel>();
			ApplyTitleStyle(offerLabel, uiAtlas, titleFont, false);
			offerLabel.TextAlignment = TextAlignment.Center;
			offerLabel.AutoHeight = true;
			offerLabel.WordWrap = true;
			offerLabel.Text = LocalizationManager.Instance.GetString("an_unbeatable_offer");
			offerLabel.Width = container.Width;
			offerLabel.RelativePosition = new Vector3(0f, 32f, 0f);

			dfLabel valueOfLabel = container.AddControl<dfLabel>();
			ApplyTitleStyle(valueOfLabel, uiAtlas, titleFont, true);
			valueOfLabel.TextAlignment = TextAlignment.Center;
			valueOfLabel.Text = LocalizationManager.Instance.GetString("pack_value_of");
			valueOfLabel.RelativePosition = new Vector3(225f, 450f, 0f);

			dfLabel valueLabel = container.AddControl<dfLabel>();
			ApplyTitleStyle(valueLabel, uiAtlas, titleFont, true);
			valueLabel.TextAlignment = TextAlignment.Center;
			// This value is literal text and is not looked up through the localization manager,
			// unlike the label beside it.
			valueLabel.Text = "1500+";
			valueLabel.RelativePosition = new Vector3(570f, 450f, 0f);

			dfLabel bestBuyLabel = container.AddControl<dfLabel>();
			ApplyTitleStyle(bestBuyLabel, uiAtlas, titleFont, false);
			bestBuyLabel.Width = 130f;
			bestBuyLabel.WordWrap = true;
			bestBuyLabel.AutoHeight = true;
			bestBuyLabel.TextAlignment = TextAlignment.Center;
			bestBuyLabel.Text = LocalizationManager.Instance.GetString("BEST_BUY");
			bestBuyLabel.Pivot = dfPivotPoint.MiddleCenter;
			bestBuyLabel.RelativePosition = new Vector3(682f, 49f, 0f);
			// Uses a 330 degree z rotation, which is a 30 degree tilt the other way from the top
			// seller label. It sits over the tag sprite at x 644.
			bestBuyLabel.transform.localEulerAngles = new Vector3(0f, 0f, 330f);

			// Not styled through ApplyTitleStyle because it uses a white-cyan fill with a teal
			// outline.
			dfLabel crystalsLabel = container.AddControl<dfLabel>();
			crystalsLabel.IsInteractive = false;
			crystalsLabel.Atlas = uiAtlas;
			crystalsLabel.Font = titleFont;
			crystalsLabel.AllowSignalEvents = false;
			crystalsLabel.AutoSize = true;
			crystalsLabel.Color = new Color32(240, 255, 255, 255);
			crystalsLabel.DisabledColor = new Color32(240, 255, 255, 255);
			crystalsLabel.Outline = true;
			crystalsLabel.OutlineSize = 2;
			crystalsLabel.OutlineColor = new Color32(27, 135, 152, 255);
			crystalsLabel.Text = "1000";
			crystalsLabel.RelativePosition = new Vector3(194f, 215f, 0f);

			dfSprite pennySprite = container.AddControl<dfSprite>();
			pennySprite.IsInteractive = false;
			pennySprite.Atlas = starterPackAtlas;
			pennySprite.AllowSignalEvents = false;
			pennySprite.SpriteName = "penny";
			// Places the penny so its bottom edge is 23 above the container's bottom, hanging 75
			// past the left edge. The y value depends on the sprite's height.
			pennySprite.RelativePosition = new Vector3(-75f, container.Height - pennySprite.Height - 23f, 0f);

			SpriteGlintFx crystalGlint = container.AddControl<SpriteGlintFx>();
			crystalGlint.IsInteractive = false;
			crystalGlint.Atlas = uiAtlas;
			crystalGlint.AllowSignalEvents = false;
			crystalGlint.SpriteName = "icon-double-crystal";
			crystalGlint.RelativePosition = new Vector3(480f, 435f, 0f);

			UIButton closeButton = container.AddControl<UIButton>();
			closeButton.Atlas = uiAtlas;
			closeButton.Font = titleFont;
			closeButton.AllowSignalEvents = false;
			closeButton.BackgroundSprite = "button-skin-up-small";
			closeButton.PressedSprite = "button-skin-down-small";
			closeButton.IconSprite = "icon-cross-small";
			closeButton.IconOffset = new Vector2(15f, 14f);
			closeButton.name = "closeButton";
			// Puts the close button at the top-right corner, overhanging 6 to the right and 12
			// above. OnClick finds it through the name "closeButton", so that name must not
			// change.
			closeButton.RelativePosition = new Vector3(container.Width - closeButton.Width + 6f, -12f, 0f);

			UITextButton purchaseButton = container.AddControl<UITextButton>();
			purchaseButton.Atlas = uiAtlas;
			purchaseButton.Font = titleFont;
			purchaseButton.AllowSignalEvents = false;
			purchaseButton.TextColor = new Color32(255, 246, 110, 255);
			purchaseButton.TextOutline = true;
			purchaseButton.TextOutlineSize = 2;
			purchaseButton.TextOutlineColor = new Color32(255, 93, 150, 255);
			purchaseButton.BackgroundSprite = "button-oval-skin-up";
			purchaseButton.PressedSprite = "button-oval-skin-down";
			purchaseButton.Padding = new RectOffset(30, 30, 4, 0);
			purchaseButton.name = "purchaseButton";
			purchaseButton.Text = LocalizationManager.Instance.GetString("SAVE_NOW");
			purchaseButton.Anchor = dfAnchorStyle.CenterHorizontal;
			// Centered horizontally, with its bottom edge 8 above the container's bottom. OnClick
			// matches the name "purchaseButton", so that name must not change.
			purchaseButton.RelativePosition = new Vector3((container.Width - purchaseButton.Width) / 2f, container.Height - purchaseButton.Height - 8f, 0f);

			Root = root;
		}

		#endregion

		#region Events handler methods

		/// <summary>
		/// Returns at once while a purchase is pending. Otherwise it dispatches on the clicked
		/// control's name. If the profile already holds the pack, a thank-you message is shown
		/// instead of starting another purchase.
		/// </summary>
		protected override void OnClick(dfControl source) {
			if (isPurchasing) {
				return;
			}

			if (source.name == "closeButton") {
				Close();
			} else if (source.name == "purchaseButton") {
                if (UserProfile.Current.HasItem("Configs/StoreItems/starter_pack")) {
                    AddChild(new UIMessagePopup("Thank you for purchasing Starter Pack!", UIMessagePopup.MessageButtons.OK));
                }
                else {
                    PurchaseItem();
                }
			}
		}

		/// <summary>
		/// Removes all three store handlers because PurchaseItem adds them again on each purchase.
		/// Without this, a second purchase would run every handler twice. Afterward it stops the
		/// indicator and clears the flag, so clicks work again before the message popup appears.
		/// </summary>
		private void ShowResult(string message) {
			StoreService.Instance.ProductPurchased -= OnProductPurchased;
			StoreService.Instance.ProductPurchaseCancelled -= OnProductPurchaseCancelled;
			StoreService.Instance.ProductPurchaseFailed -= OnProductPurchaseFailed;

			Handheld.StopActivityIndicator();
			isPurchasing = false;
			AddChild(new UIMessagePopup(message, UIMessagePopup.MessageButtons.OK));
		}

		#endregion

		/// <summary>
		/// The handlers are subscribed and the flag is set before the store call, so an outcome
		/// raised during the call still reaches this popup and finds the flag already set.
		/// </summary>
		private void PurchaseItem() {
			StoreService.Instance.ProductPurchased += OnProductPurchased;
			StoreService.Instance.ProductPurchaseCancelled += OnProductPurchaseCancelled;
			StoreService.Instance.ProductPurchaseFailed += OnProductPurchaseFailed;

            Handheld.StartActivityIndicator();
            isPurchasing = true;
            StoreService.Instance.PurchaseItem("Configs/StoreItems/starter_pack");
        }

        #region Store event handlers

		/// <summary>
		/// ShowResult runs first so the handlers are removed and the flag is cleared before the
		/// analytics call. The event argument is not used here.
		/// </summary>
		private void OnProductPurchased(object sender, Events.EventArgs<String> args) {
            ShowResult("Purchase successful!");
            StatUtil.IAPCompleted("Configs/StoreItems/starter_pack");
        }

		/// <summary>
		/// Follows the same order as the other outcome handlers: ShowResult, then the matching
		/// analytics call.
		/// </summary>
		private void OnProductPurchaseCancelled(object sender, EventArgs args) {
			ShowResult("Purchase cancelled, please try again later");
            StatUtil.IAPCancelled("Configs/StoreItems/starter_pack");
        }

		/// <summary>
		/// Passes the store's failure text in args.Value to the analytics call; the user sees only
		/// the generic message.
		/// </summary>
		private void OnProductPurchaseFailed(object sender, Events.EventArgs<String> args) {
            ShowResult("Purchase failed, please try again later");
            StatUtil.IAPFailed("Configs/StoreItems/starter_pack", args.Value);
        }

        #endregion

        #region Add event handler

        /// <summary>
        /// Static, so subscribers stay attached across popup instances until they unsubscribe.
        /// </summary>
        public static event EventHandler StarterPackPurchased;

		/// <summary>
		/// Runs for every child that closes, not only result messages. The event is raised on each
		/// close while the profile holds the pack, including after the thank-you popup, so
		/// subscribers can receive it more than once from one popup.
		/// </summary>
		protected override void OnChildClosed(UIView child) {
			if (UserProfile.Current.HasItem("Configs/StoreItems/starter_pack")) {
				if (StarterPackPurchased != null) {
					StarterPackPurchased(this, EventArgs.Empty);
				}
			}
		}

		#endregion
	}
}
