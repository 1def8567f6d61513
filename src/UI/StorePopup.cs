/*
 * Builds and runs a scrolling store popup. A generated layout creates one template item panel
 * inside a horizontal scroll panel. Setup clones that panel once per store item id and binds each
 * copy, and after a delay the list scrolls to the item id passed to the constructor. Clicking an
 * item either buys it with crystals on the spot, starts a store-service purchase, or shows a
 * message, and the close button closes the popup. A store purchase subscribes to three result
 * events and sets isPurchasing, which blocks clicks until ShowPurchasingResult unsubscribes,
 * clears the flag and shows the outcome.
 */
using UnityEngine;
using Utils;
using Saves;
using Events;
using Configs;
using Localization;
using Services.Store;
using UI;

namespace UI
{
    [UILayout("store_popup")]
    public class StorePopup : UIPopupBase
    {
        /// <summary>
        /// True from DoPurchaseItem until ShowPurchasingResult runs; while it is set, OnClick
        /// ignores every click, so one popup has at most one store purchase in flight.
        /// </summary>
        bool isPurchasing;
        /// <summary>
        /// Config id of the item sent to the store service, kept so the result handlers can report
        /// which item completed, was cancelled or failed.
        /// </summary>
        string itemConfigId;
        /// <summary>
        /// Item id to bring into view once the opening delay ends; if no panel has that id, the
        /// list stays where it is.
        /// </summary>
        string scrollToItemId;
        /// <summary>
        /// One panel per entry of StoreItemId.AllItemIds, in the same order; index 0 is the
        /// template panel built by the layout.
        /// </summary>
        StoreItemPanel[] itemPanels;
        /// <summary>
        /// Cached by Setup so scroll callbacks can change the header text without a name lookup on
        /// every scroll event.
        /// </summary>
        UIWindowBackground windowBackground;

        /// <summary>
        /// The order of these calls is required: InitializeControl builds the tree and sets Root,
        /// Setup then looks controls up by name, and only after that is the popup opened.
        /// </summary>
        public StorePopup(string scrollToItemId): base(true)
        {
            this.scrollToItemId = scrollToItemId;
            InitializeControl();
            Setup();
            Open();
        }

        /// <summary>
        /// Every listed asset classification, phone or pad at either scale, uses the same universal
        /// layout; any other value throws, so a new classification needs its own case here.
        /// </summary>
        protected override void InitializeControl()
		{
			switch (Assets.AssetClassificationUtil.Current)
			{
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
					throw new System.Exception("Current AssetClassification is not supported:" + Assets.AssetClassificationUtil.Current);
			}
		}

#region layout
		// You can modify Template/StorePopup.json and run 'NGUIHelper layout' command, 
		// then this class will be updated automatically
        private void __InitializeControl_Universal() {
            // Builds the whole control tree by hand. The control names matter, because Setup and
            // OnClick find itemsContainer, windowBackground, itemPanel and closeButton by name.
            var uiManager = UIManager.Instance;
            var uiAtlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
            dfPanel purchaseFundsPopup;
            { // purchaseFundsPopup
                purchaseFundsPopup = uiManager.AddControl<dfPanel>();
                purchaseFundsPopup.Atlas = uiAtlas;
                purchaseFundsPopup.AllowSignalEvents = false;
                purchaseFundsPopup.name = "purchaseFundsPopup";
                // The root fills the classified screen, and the overlay below matches its size so
                // it covers everything behind the window.
                purchaseFundsPopup.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100;
                purchaseFundsPopup.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100;
                purchaseFundsPopup.RelativePosition = new Vector3(0, 0, 0);
                { // overlay
                    var overlay = purchaseFundsPopup.AddControl<dfSlicedSprite>();
                    overlay.Atlas = uiAtlas;
                    overlay.AllowSignalEvents = false;
                    overlay.SpriteName = "background-3";
                    overlay.name = "overlay";
                    overlay.Width = purchaseFundsPopup.Width * 100 / 100;
                    overlay.Height = purchaseFundsPopup.Height * 100 / 100;
                    overlay.RelativePosition = new Vector3(0, 0, 0);
                }
                { // mainContainer
                    var mainContainer = purchaseFundsPopup.AddControl<dfPanel>();
                    mainContainer.Atlas = uiAtlas;
                    mainContainer.AllowSignalEvents = false;
                    mainContainer.name = "mainContainer";
                    mainContainer.Width = 900;
                    mainContainer.Height = 580;
                    mainContainer.Pivot = dfPivotPoint.MiddleCenter;
                    // Centers the 900 by 580 window and pushes it 35 units down; on a 1136 by 640
                    // classified screen that gives x = (1136 - 900) / 2 = 118 and y = (640 - 580)
                    // / 2 + 35 = 65.
                    mainContainer.RelativePosition = new Vector3((purchaseFundsPopup.Width - mainContainer.Width) / 2, (purchaseFundsPopup.Height - mainContainer.Height) / 2 + 35, 0);
                    { // windowBackground
                        var windowBackground = mainContainer.AddControl<UIWindowBackground>();
                        windowBackground.Atlas = uiAtlas;
                        var Font = (Resources.Load("UI/WalibiHolland-38") as GameObject).GetComponent<dfFontBase>();
                        windowBackground.Font = Font;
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
                        windowBackground.HeaderPadding = new Rect(60, 14, 60, -6);
                        windowBackground.BackgroundPadding = new Rect(30, 18, 30, 75);
                        windowBackground.OverlayLeftOffset = new Vector3(-7, -31);
                        windowBackground.OverlayRightOffset = new Vector3(7, -28);
                        windowBackground.name = "windowBackground";
                        // Only the two overlay sprites are enabled as view options; the header
                        // text is filled in later by OnScrollPositionChanged.
                        windowBackground.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
                        windowBackground.Width = mainContainer.Width * 100 / 100;
                        windowBackground.Height = mainContainer.Height * 100 / 100;
                        windowBackground.RelativePosition = new Vector3(0, 0, 0);
                    }
                    { // closeButton
                        var closeButton = mainContainer.AddControl<UIButton>();
                        closeButton.Atlas = uiAtlas;
                        var Font = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                        closeButton.Font = Font;
                        closeButton.AllowSignalEvents = false;
                        closeButton.BackgroundSprite = "button-skin-up-small";
                        closeButton.PressedSprite = "button-skin-down-small";
                        closeButton.IconSprite = "icon-cross-small";
                        closeButton.IconOffset = new Vector2(15, 14);
                        closeButton.name = "closeButton";
                        // Subtracting -6 adds 6, so the button's right edge sits 6 units past the
                        // window's right edge and 12 units above its top; no size is set here, so
                        // the button keeps its default size.
                        closeButton.RelativePosition = new Vector3(mainContainer.Width - closeButton.Width - -6, -12, 0);
                    }
                    { // itemsContainer
                        var itemsContainer = mainContainer.AddControl<dfScrollPanel>();
                        itemsContainer.Atlas = uiAtlas;
                        itemsContainer.AllowSignalEvents = false;
                        itemsContainer.name = "itemsContainer";
                        itemsContainer.Height = 422;
                        itemsContainer.ClipChildren = true;
                        // Auto layout with horizontal flow places the item panels side by side.
                        // The scroll panel is 900 - 45 - 45 = 810 wide, so with 247-wide panels a
                        // little over three are visible at once.
                        itemsContainer.AutoLayout = true;
                        itemsContainer.UseScrollMomentum = true;
                        itemsContainer.FlowDirection = dfScrollPanel.LayoutDirection.Horizontal;
                        itemsContainer.Width = mainContainer.Width - 45 - 45;
                        itemsContainer.RelativePosition = new Vector3(45, 50, 0);
                        { // itemPanel
                            // This single panel is the template: Setup clones it for every item
                            // but the first and binds it to the first, so everything configured
                            // inside it is copied to every item.
                            var itemPanel = itemsContainer.AddControl<StoreItemPanel>();
                            itemPanel.Atlas = uiAtlas;
                            itemPanel.AllowSignalEvents = false;
                            itemPanel.name = "itemPanel";
                            itemPanel.Width = 247;
                            itemPanel.Height = 422;
                            itemPanel.RelativePosition = new Vector3(0, 0, 0);
                            { // Image
                                var Image = itemPanel.AddControl<dfTextureSprite>();
                                Image.IsInteractive = false;
                                Image.AllowSignalEvents = false;
                                Image.Texture = Resources.Load("UI/StoreItemPanel") as Texture;
                                Image.RelativePosition = new Vector3(0, 0, 0);
                            }
                            { // iconSprite
                                var iconSprite = itemPanel.AddControl<dfTextureSprite>();
                                iconSprite.IsInteractive = false;
                                iconSprite.AllowSignalEvents = false;
                                iconSprite.name = "iconSprite";
                                iconSprite.Width = 200;
                                iconSprite.Height = 200;
                                iconSprite.RelativePosition = new Vector3(24, 135, 0);
                            }
                            { // crystalPriceIcon
                                var crystalPriceIcon = itemPanel.AddControl<dfSprite>();
                                crystalPriceIcon.IsInteractive = false;
                                crystalPriceIcon.Atlas = uiAtlas;
                                crystalPriceIcon.AllowSignalEvents = false;
                                crystalPriceIcon.name = "crystalPriceIcon";
                                crystalPriceIcon.SpriteName = "icon-crystal-small";
                                // The crystal icon, hot badge, both price labels and the hot label
                                // all start hidden.
                                crystalPriceIcon.IsVisible = false;
                                // Anchored to the panel bottom: y = 422 minus the icon height
                                // minus 10.
                                crystalPriceIcon.RelativePosition = new Vector3(70, itemPanel.Height - crystalPriceIcon.Height - 10, 0);
                            }
                            { // hotBadge
                                var hotBadge = itemPanel.AddControl<dfSprite>();
                                hotBadge.IsInteractive = false;
                                hotBadge.Atlas = uiAtlas;
                                hotBadge.AllowSignalEvents = false;
                                hotBadge.name = "hotBadge";
                                hotBadge.SpriteName = "badge";
                                hotBadge.IsVisible = false;
                                hotBadge.RelativePosition = new Vector3(0, 86, 0);
                                // The badge is drawn at half scale.
                                hotBadge.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                            }
                            { // cystalPriceLabel
                                var cystalPriceLabel = itemPanel.AddControl<dfLabel>();
                                cystalPriceLabel.IsInteractive = false;
                                cystalPriceLabel.Atlas = uiAtlas;
                                var Font = (Resources.Load("UI/WalibiHolland-24") as GameObject).GetComponent<dfFontBase>();
                                cystalPriceLabel.Font = Font;
                                cystalPriceLabel.AllowSignalEvents = false;
                                cystalPriceLabel.AutoSize = true;
                                cystalPriceLabel.Color = new Color32(255, 246, 110, 255);
                                cystalPriceLabel.DisabledColor = new Color32(255, 246, 110, 255);
                                cystalPriceLabel.Outline = true;
                                cystalPriceLabel.OutlineSize = 2;
                                cystalPriceLabel.OutlineColor = new Color32(255, 93, 150, 255);
                                cystalPriceLabel.name = "cystalPriceLabel";
                                cystalPriceLabel.Text = string.Empty;
                                cystalPriceLabel.IsVisible = false;
                                cystalPriceLabel.RelativePosition = new Vector3(120, itemPanel.Height - cystalPriceLabel.Height - 12, 0);
                            }
                            { // priceLabel
                                var priceLabel = itemPanel.AddControl<dfLabel>();
                                priceLabel.IsInteractive = false;
                                priceLabel.Atlas = uiAtlas;
                                var Font = (Resources.Load("UI/WalibiHolland-24") as GameObject).GetComponent<dfFontBase>();
                                priceLabel.Font = Font;
                                priceLabel.AllowSignalEvents = false;
                                priceLabel.AutoSize = false;
                                priceLabel.Color = new Color32(255, 246, 110, 255);
                                priceLabel.DisabledColor = new Color32(255, 246, 110, 255);
                                priceLabel.Outline = true;
                                priceLabel.OutlineSize = 2;
                                priceLabel.OutlineColor = new Color32(255, 93, 150, 255);
                                priceLabel.name = "priceLabel";
                                priceLabel.Text = string.Empty;
                                priceLabel.AutoHeight = true;
                                priceLabel.TextAlignment = UnityEngine.TextAlignment.Center;
                                priceLabel.IsVisible = false;
                                priceLabel.Width = itemPanel.Width * 100 / 100;
                                // Spans the full 247-unit panel width with centered text and sits
                                // 12 units above the panel bottom, the same offset as the crystal
                                // price label.
                                priceLabel.RelativePosition = new Vector3(0, itemPanel.Height - priceLabel.Height - 12, 0);
                            }
                            { // descriptionLabel
                                var descriptionLabel = itemPanel.AddControl<dfLabel>();
                                descriptionLabel.IsInteractive = false;
                                descriptionLabel.Atlas = uiAtlas;
                                var Font = (Resources.Load("UI/WalibiHolland-24") as GameObject).GetComponent<dfFontBase>();
                                descriptionLabel.Font = Font;
                                descriptionLabel.AllowSignalEvents = false;
                                descriptionLabel.AutoSize = false;
                                descriptionLabel.Color = new Color32(255, 255, 255, 255);
                                descriptionLabel.DisabledColor = new Color32(255, 255, 255, 255);
                                descriptionLabel.Outline = false;
                                descriptionLabel.OutlineSize = 2;
                                descriptionLabel.OutlineColor = new Color32(255, 93, 150, 255);
                                descriptionLabel.name = "descriptionLabel";
                                descriptionLabel.Text = string.Empty;
                                descriptionLabel.Height = 90;
                                descriptionLabel.WordWrap = true;
                                descriptionLabel.AutoHeight = false;
                                descriptionLabel.TextAlignment = UnityEngine.TextAlignment.Center;
                                descriptionLabel.VerticalAlignment = dfVerticalAlignment.Middle;
                                // Inset 32 units on each side, giving 247 - 64 = 183 width at a
                                // fixed 90-unit height, so long descriptions wrap inside that box.
                                descriptionLabel.Width = itemPanel.Width - 32 - 32;
                                descriptionLabel.RelativePosition = new Vector3(32, 32, 0);
                            }
                            { // hotlabel
                                var hotlabel = itemPanel.AddControl<dfLabel>();
                                hotlabel.IsInteractive = false;
                                hotlabel.Atlas = uiAtlas;
                                var Font = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                                hotlabel.Font = Font;
                                hotlabel.AllowSignalEvents = false;
                                hotlabel.AutoSize = false;
                                hotlabel.Color = new Color32(255, 246, 110, 255);
                                hotlabel.DisabledColor = new Color32(255, 246, 110, 255);
                                hotlabel.Outline = true;
                                hotlabel.OutlineSize = 2;
                                hotlabel.OutlineColor = new Color32(255, 93, 150, 255);
                                hotlabel.name = "hotlabel";
                                hotlabel.Width = 130;
                                hotlabel.AutoHeight = true;
                                hotlabel.TextAlignment = UnityEngine.TextAlignment.Center;
                                // The text comes from localization once, when the layout is built.
                                hotlabel.Text = LocalizationManager.Instance.GetString("HOT");
                                hotlabel.Pivot = dfPivotPoint.MiddleCenter;
                                hotlabel.IsVisible = false;
                                hotlabel.RelativePosition = new Vector3(-17, 117, 0);
                                // Rotated 30 degrees about the z axis around its middle-center
                                // pivot.
                                hotlabel.transform.localEulerAngles = new Vector3(0, 0, 30);
                            }
                        }
                    }
                }
            }
            // Root receives the finished tree; Setup runs only after this point.
            this.Root = purchaseFundsPopup;
        } // end of InitializeControl
#endregion

        /// <summary>
        /// Turns the single template panel into one panel per store item id, hooks the scroll
        /// handler and schedules the first scroll. It needs at least one item id: with none,
        /// writing itemPanels[0] throws.
        /// </summary>
        void Setup()
        {
            var itemsContainer = Find<dfScrollPanel>("itemsContainer");
            itemsContainer.ScrollPositionChanged += OnScrollPositionChanged;
            // Layout is suspended while panels are added, so the scroll panel arranges them once
            // at ResumeLayout instead of after every insertion.
            itemsContainer.SuspendLayout();

            windowBackground = this.Find<UIWindowBackground>("windowBackground");

            itemPanels = new StoreItemPanel[StoreItemId.AllItemIds.Count];
            StoreItemPanel itemPanel = itemsContainer.Find<StoreItemPanel>("itemPanel");
            itemPanels[0] = itemPanel;
            for (int index = 1; index < StoreItemId.AllItemIds.Count; index++)
            {
                // Each clone is taken from the template before the template itself is bound, so
                // every clone starts from the unbound layout and is then bound to its own id.
                var itemPanelInstance = UnityEngine.Object.Instantiate(itemPanel) as StoreItemPanel;
                itemPanelInstance.Setup(StoreItemId.AllItemIds[index]);
                itemsContainer.AddControl(itemPanelInstance);
                // ZOrder follows the index so the auto layout order matches the order of
                // AllItemIds.
                itemPanelInstance.ZOrder = index;
                itemPanels[index] = itemPanelInstance;
            }
            // The template is bound last, to the first id, after all clones have been taken from
            // it.
            itemPanel.Setup(StoreItemId.AllItemIds[0]);
            itemsContainer.ResumeLayout();

            // The scroll to scrollToItemId runs after ScaleBumpInDuration instead of immediately.
            DelayedInvocation.Invoke(DelayedListScroll, ScaleBumpInDuration);
        }

        /// <summary>
        /// Uses only the horizontal scroll offset: at 1330 or less the header shows the
        /// CRYSTAL_BANK string, above it COIN_BANK. For example, x = 1330 still shows the crystal
        /// title and x = 1331 shows the coin title.
        /// </summary>
        void OnScrollPositionChanged(dfControl control, Vector2 value)
        {
            if (value.x <= 1330)
            {
                windowBackground.HeaderText = LocalizationManager.String("CRYSTAL_BANK");
            }
            else
            {
                windowBackground.HeaderText = LocalizationManager.String("COIN_BANK");
            }
        }

        void DelayedListScroll()
		{
			ScrollToItemView(scrollToItemId);
		}

		/// <summary>
		/// Searches panels in order for the first whose ConfigId equals itemId and scrolls only
		/// that one into view; an id with no panel changes nothing. The not-enough-crystals path
		/// uses this too.
		/// </summary>
		void ScrollToItemView(string itemId)
		{
            for (int i = 0; i < itemPanels.Length; i++)
            {
                var itemPanel = itemPanels[i];
                if (itemPanel.ConfigId == itemId)
                {
                    Find<dfScrollPanel>("itemsContainer").ScrollIntoView(itemPanel);
                    break;
                }
            }
		}

        /// <summary>
        /// Every click is dropped while a store purchase is pending. Otherwise the close button is
        /// matched by its layout name, any StoreItemPanel source starts a purchase, and clicks on
        /// other controls do nothing.
        /// </summary>
        protected override void OnClick(dfControl source)
        {
            if (isPurchasing)
                return;
            
            if (source.name == "closeButton")
            {
                this.Close();
            }
            else if (source is StoreItemPanel)
            {
                PurchaseItem(source as StoreItemPanel);
            }
        }

        /// <summary>
        /// The three result handlers share ShowPurchasingResult for cleanup and differ only in the
        /// message and the stat reported. The stats use the itemConfigId recorded by
        /// DoPurchaseItem, and a failure also passes the event's string value.
        /// </summary>
        void OnProductPurchased(object sender, EventArgs<string> args)
		{
			ShowPurchasingResult("Purchase successful!");
			StatUtil.IAPCompleted(itemConfigId);
		}

		void OnProductPurchaseCancelled(object sender, System.EventArgs args)
		{
			ShowPurchasingResult("Purchase cancelled, please try again later");
			StatUtil.IAPCancelled(itemConfigId);
		}

		void OnProductPurchaseFailed(object sender, EventArgs<string> args)
		{
			ShowPurchasingResult("Purchase failed, please try again later");
			StatUtil.IAPFailed(itemConfigId, args.Value);
		}

		/// <summary>
		/// Ends a purchase: removes the three store handlers, stops the device activity indicator,
		/// clears isPurchasing and shows the message with an OK button. The crystal path calls it
		/// without having subscribed, and removing a handler that was never added has no effect in
		/// C#.
		/// </summary>
		void ShowPurchasingResult(string message)
		{
			StoreService.Instance.ProductPurchased -= OnProductPurchased;
			StoreService.Instance.ProductPurchaseCancelled -= OnProductPurchaseCancelled;
			StoreService.Instance.ProductPurchaseFailed -= OnProductPurchaseFailed;
			Handheld.StopActivityIndicator();
			isPurchasing = false;
			AddChild(new UIMessagePopup(message, UIMessagePopup.MessageButtons.OK));
		}

		/// <summary>
		/// Store products need store support. A consumable goes through the service every time, an
		/// owned non-consumable only gets a thank-you message, an unowned starter pack opens its
		/// own popup, and any other unowned non-consumable is only logged. Items that are not store
		/// products are paid in crystals.
		/// </summary>
		void PurchaseItem(StoreItemPanel itemPanel)
		{
			var itemConfig = itemPanel.Config;
			if (itemConfig.IsPurchaseableProduct)
			{
				if (StoreService.Instance.IsSupported)
				{
					if (itemConfig.IsConsumable)
					{
						DoPurchaseItem(itemPanel.ConfigId);
					}
					else if (UserProfile.Current.HasItem(itemPanel.ConfigId))
					{
						AddChild(new UIMessagePopup("Thank you for purchasing this item!", UIMessagePopup.MessageButtons.OK));
					}
					else if (itemPanel.ConfigId == "Configs/StoreItems/starter_pack")
					{
						AddChild(new StarterPackPopup());
					}
					else
					{
						Debug.LogWarning("Item id is not supported: " + itemPanel.ConfigId);
					}
				}
				else
				{
					AddChild(new UIMessagePopup("Sorry, purchases are not supported on your device.", UIMessagePopup.MessageButtons.OK));
				}
			}
			else
			{
				// The check accepts an exact balance: 50 crystals buys an item priced 50, while 49
				// leads to the not-enough-crystals message.
				if (UserProfile.Current.CrystalAmount >= itemConfig.CrystalPrice)
				{
					// Granting the item and any change to the balance happen inside StoreItemUtil;
					// this path sets no isPurchasing flag and uses no store events.
					StoreItemUtil.ProcessPurchasedItem(itemPanel.ConfigId);
					ShowPurchasingResult("Purchase successful!");
				}
				else
				{
					ShowNotEnoughCrystalsMessage(OnNotEnoughCrystalsClosed);
				}
			}
		}

		void OnNotEnoughCrystalsClosed(CloseResult result)
		{
			// Only an OK result jumps the list to the first crystal pack; any other close result
			// leaves the list as it is.
			if (result == UIMessagePopup.OkResult)
			{
				ScrollToItemView("Configs/StoreItems/crystal_pack_0");
			}
		}

		/// <summary>
		/// Handlers are attached and state is set before PurchaseItem is called, so a result raised
		/// during that call still finds the handlers, the flag and the item id in place.
		/// </summary>
		void DoPurchaseItem(string itemId)
		{
			StoreService.Instance.ProductPurchased += OnProductPurchased;
			StoreService.Instance.ProductPurchaseCancelled += OnProductPurchaseCancelled;
			StoreService.Instance.ProductPurchaseFailed += OnProductPurchaseFailed;
			Handheld.StartActivityIndicator();
			isPurchasing = true;
			itemConfigId = itemId;
			StoreService.Instance.PurchaseItem(itemId);
		}
	
        /// <summary>
        /// Removes the store handlers so a result raised after disposal does not reach this popup;
        /// removal does nothing when no handlers were attached.
        /// </summary>
        public override void Dispose()
		{
			StoreService.Instance.ProductPurchased -= OnProductPurchased;
			StoreService.Instance.ProductPurchaseCancelled -= OnProductPurchaseCancelled;
			StoreService.Instance.ProductPurchaseFailed -= OnProductPurchaseFailed;
            base.Dispose();
		}

    } // end of contorl
}
