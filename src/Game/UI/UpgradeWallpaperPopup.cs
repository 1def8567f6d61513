/*
 * Lets the player browse the wallpapers named in a shop list config, preview each one on the
 * location, and buy or equip it. The constructor builds the control tree, fills the list and opens
 * the popup. Each list selection then flows into SelectWallpaper, which swaps the loaded assets
 * and previews the wallpaper once its assets are ready. It then equips an owned wallpaper at once
 * or shows the price of an unowned one. Purchases finish in OnPurchased, which equips the
 * wallpaper and marks its slot. Closing on an unowned selection first reselects the profile's
 * wallpaper and lets the preview path close the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Game.UI
{
    /// <summary>
    /// Upgrade wallpaper popup
    /// </summary>
    [global::UI.UILayout("shop_upgrade_wallpaper_popup")]
    public class UpgradeWallpaperPopup : UpgradeItemPopupBase
    {
        #region Fields

        /// <summary>
        /// Config path of the item list whose ConfigIds give the slots in list order; each id is
        /// also the wallpaper config id and the owned-item id.
        /// </summary>
        private const string ItemListConfigId = "Configs/Wallpapers/_shop_list";
        /// <summary>
        /// Supplies the asset loader used to load and drop wallpaper assets, and the wallpaper
        /// whose config is swapped to show the preview.
        /// </summary>
        private Game.Core.LocationView locationView;
        private UIList wallpaperList;

        /// <summary>
        /// Wallpaper stored in the user profile; kept in step with
        /// Saves.UserProfile.Current.WallpaperId whenever an owned or bought wallpaper is equipped.
        /// </summary>
        private string equippedWallpaperId;
        /// <summary>
        /// Wallpaper currently previewed; it may be unowned, in which case the price is shown and
        /// both purchase and close act on it.
        /// </summary>
        private string selectedWallpaperId;

        /// <summary>
        /// Asset ids the selected wallpaper needs; cleared and refilled on each selection, so this
        /// instance must not be shared with prevAssetIds.
        /// </summary>
        private HashSet<string> currentAssetIds = new HashSet<string>();
        private HashSet<string> prevAssetIds = new HashSet<string>(); // For remove last selected wallpaper's assets
        /// <summary>
        /// List index of the selection, -1 until one is found; Setup sets it to the equipped
        /// wallpaper's slot, selection changes update it, and Open restores it into the list.
        /// </summary>
        private int listSelectedIndex = -1;
        /// <summary>
        /// Set when closing on an unowned selection: while true, SelectWallpaper skips the price
        /// and equip step and the popup closes once the reverted wallpaper's assets are ready.
        /// </summary>
        private bool revertingBeforeClose;
        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: the controls must exist before Setup looks up the list by name, and the
        /// list must be filled before Open selects listSelectedIndex.
        /// </summary>
        public UpgradeWallpaperPopup(Game.Core.LocationView locationView)
        {
            this.locationView = locationView;

            InitializeControl();
            Setup();

            Open();
        }

        #endregion


        private void Setup()
        {
            // Both ids start at the equipped wallpaper, so closing straight away finds an owned
            // selection and closes without reverting.
            selectedWallpaperId = equippedWallpaperId = Saves.UserProfile.Current.WallpaperId;

            wallpaperList = Find<UIList>("wallpaperList");
            // Subscribed before any slot exists; every selection change is routed from here into
            // SelectWallpaper.
            wallpaperList.SelectionChanged += OnListSelectionChanged;

            var wallpaperListConfig = Configs.ConfigFactory.Instance.GetConfig<Configs.ItemListConfig>(
                ItemListConfigId);
            // One slot per config id in list order, so slot i matches ConfigIds[i]; the slot equal
            // to the equipped wallpaper fixes listSelectedIndex, which stays -1 when none matches.
            // Example: ids [a, b, c] with b equipped gives index 1.
            for (var i = 0; i < wallpaperListConfig.ConfigIds.Count; ++i) {
                CreateSlot(wallpaperListConfig.ConfigIds[i]);
                if (wallpaperListConfig.ConfigIds[i] == equippedWallpaperId) {
                    listSelectedIndex = i;
                }
            }
        }

        /// <summary>
        /// Each opening clears a revert flag left by an earlier close, reselects the remembered
        /// slot and hides the price before the base class opens the popup.
        /// </summary>
        public override void Open(float delay = 0f)
        {
            revertingBeforeClose = false;
            wallpaperList.SelectedIndex = listSelectedIndex;
            HidePrice();

            base.Open(delay);
        }

        private void CreateSlot(string configId)
        {
            // The config id doubles as the list item value, which OnListSelectionChanged reads
            // back as the wallpaper id; ownership is passed with the slot when it is created.
            var config = Configs.ConfigFactory.Instance.GetConfig<Configs.WallpaperConfig>(configId);
            var hasItem = Saves.UserProfile.Current.HasItem(configId);

            wallpaperList.AddItem(configId, config, hasItem);
        }

        protected override void OnOpened()
        {
            // Skips scrolling when the equipped wallpaper has no slot in the list.
            if (listSelectedIndex != -1) {
                wallpaperList.ScrollToIndex(listSelectedIndex);
            }
        }

        private void OnListSelectionChanged(object sender, EventArgs args)
        {
            // Remembering the index lets a later Open restore this selection.
            listSelectedIndex = wallpaperList.SelectedIndex;
            SelectWallpaper(wallpaperList.SelectedItem as string);
        }

        /// <summary>
        /// Runs for every selection: unloads assets the previous wallpaper needed that this one
        /// does not, previews this wallpaper now or after its assets load, then equips it if owned
        /// or shows its price.
        /// </summary>
        private void SelectWallpaper(string wallpaperId)
        {
            selectedWallpaperId = wallpaperId;
            var wallpaperConfig = Configs.ConfigFactory.Instance.GetConfig<Configs.WallpaperConfig>(
                selectedWallpaperId);

            #region Remove unsed assets
            // Assets shared by both wallpapers stay loaded; only ids in the previous set but not
            // in the new one are removed. Example: previous {A, B} and new {B, C} removes A only.
            currentAssetIds.Clear();
            wallpaperConfig.MergeAssetIds(currentAssetIds);

            foreach (var prevId in prevAssetIds)
            {
                if (!currentAssetIds.Contains(prevId))
                {
                    locationView.GameAssetLoader.RemoveAsset(prevId);
                }
            }
            // A fresh copy is needed because currentAssetIds is cleared and refilled on the next
            // selection; sharing one instance would leave nothing to compare against.
            prevAssetIds = new HashSet<string>(currentAssetIds);
            #endregion

            #region Show preview
            // When everything is already loaded the preview changes at once; on a revert that is
            // the last step, so the popup closes here without touching the price or the profile.
            if (locationView.GameAssetLoader.AreAssetsReady(currentAssetIds)) {
                locationView.Wallpaper.Logic.Config = wallpaperConfig;
                if (revertingBeforeClose)
                {
                    Close();
                    return;
                }
            }
            else {
                // The popup is disabled while loading, and OnAllAssetsReady re-enables it and
                // applies the preview. On a revert it returns here and leaves the close to that
                // handler; otherwise it goes on to update the price before the assets arrive.
                IsEnabled = false;
                locationView.GameAssetLoader.AllAssetsReady += OnAllAssetsReady;
                locationView.GameAssetLoader.LoadAssets(currentAssetIds);
                if (revertingBeforeClose)
                {
                    return;
                }
            }
            #endregion

            #region Show price
            // An owned wallpaper is equipped as soon as it is selected, with no confirmation, and
            // recorded in the stats.
            if (Saves.UserProfile.Current.HasItem(selectedWallpaperId)) {
                Saves.UserProfile.Current.WallpaperId = equippedWallpaperId = selectedWallpaperId;
                HidePrice();
                global::Utils.StatUtil.WallpaperEquppied(equippedWallpaperId);
            }
            else {
                // An unowned wallpaper is only previewed; the profile keeps the old wallpaper
                // until OnPurchased runs.
                ShowPrice(wallpaperConfig.CoinPrice, wallpaperConfig.CrystalPrice);
            }
            #endregion
        }

        /// <summary>
        /// Fires for each loaded asset but acts only once the whole current set is ready, then
        /// unsubscribes. It reads the config again from selectedWallpaperId, so it applies
        /// whichever wallpaper is selected at that moment.
        /// </summary>
        private void OnAllAssetsReady(string assetId)
        {
            if (locationView.GameAssetLoader.AreAssetsReady(currentAssetIds)) {
                locationView.GameAssetLoader.AllAssetsReady -= OnAllAssetsReady;
                IsEnabled = true;

                var wallpaperConfig = Configs.ConfigFactory.Instance.GetConfig<Configs.WallpaperConfig>(
                    selectedWallpaperId);
                locationView.Wallpaper.Logic.Config = wallpaperConfig;
                // Finishes the deferred close of a revert whose assets had to load first.
                if (revertingBeforeClose)
                {
                    Close();
                }
            }
        }

        protected override void OnClick(dfControl source)
        {
            switch (source.name) {
                case "purchaseButton":
                    // The purchase is priced from the selected wallpaper's config, the same coin
                    // and crystal values SelectWallpaper passed to ShowPrice.
                    var wallpaperConfig = Configs.ConfigFactory.Instance.GetConfig<Configs.WallpaperConfig>(
                        selectedWallpaperId);
                    Purchase(wallpaperConfig.CoinPrice, wallpaperConfig.CrystalPrice);
                    break;
                case "closeButton":
                    // An owned selection was already equipped by SelectWallpaper, so the popup can
                    // close directly.
                    if (Saves.UserProfile.Current.HasItem(selectedWallpaperId))
                    {
                        Close();
                    }
                    else
                    {
                        // Revert the item selection, then close popup
                        revertingBeforeClose = true;
                        // The close now relies on this selection change reaching SelectWallpaper,
                        // which restores the profile wallpaper's preview and, with the flag set,
                        // closes the popup instead of showing a price.
                        wallpaperList.SelectedItem = Saves.UserProfile.Current.WallpaperId;
                    }
                    break;
            }
        }

        protected override void OnPurchased()
        {
            // Grants one copy and equips it, then ticks the slot at the current index, which is
            // the bought wallpaper's slot because the purchase acts on the current selection.
            Saves.UserProfile.Current.SetItemAmount(selectedWallpaperId, 1);
            Saves.UserProfile.Current.WallpaperId = equippedWallpaperId = selectedWallpaperId;

            wallpaperList.SetTickVisibility(wallpaperList.SelectedIndex, true);
            ShowSold();
            global::Utils.StatUtil.WallpaperPurchased(equippedWallpaperId);
        }

        protected override void InitializeControl()
        {
            // Every listed screen class uses the same universal layout; any other class throws, so
            // a new classification must be added here to be supported.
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
                    throw new Exception("Current AssetClassification is not supported:" +
                        Assets.AssetClassificationUtil.Current);
            }
        }

        #region Universal

        /// <summary>
        /// Builds the popup's control tree in code. Controls are looked up later by name:
        /// wallpaperList by Setup, purchaseButton and closeButton by OnClick, so those names must
        /// match. Root is assigned only once the whole tree exists.
        /// </summary>
        private void __InitializeControl_Universal()
        {
            dfPanel __root = global::UI.UIManager.Instance.AddControl<dfPanel>();
            var __atlas = (Resources.Load(@"UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
            __root.Atlas = __atlas;
            __root.AllowSignalEvents = false;
            __root.name = "upgradeWallpaperPopup";
            // Multiplying by 100 then dividing by 100 keeps the root at the full classified screen
            // size.
            __root.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100;
            __root.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100;
            __root.RelativePosition = new Vector3(0, 0, 0f);
            {
                dfPanel __mainContainer = __root.AddControl<dfPanel>();
                __mainContainer.Atlas = __atlas;
                __mainContainer.AllowSignalEvents = false;
                __mainContainer.name = "mainContainer";
                __mainContainer.Width = 630f;
                __mainContainer.Height = 310f;
                __mainContainer.Pivot = dfPivotPoint.MiddleCenter;
                // Centred horizontally and resting on the bottom edge. Example: a 1024 by 768 root
                // puts the 630 by 310 container at x 197, y 458.
                __mainContainer.RelativePosition = new Vector3((__root.Width - __mainContainer.Width)/2f, __root.Height - __mainContainer.Height, 0f);
                {
                    UIWindowBackground __background = __mainContainer.AddControl<UIWindowBackground>();
                    __background.Atlas = __atlas;
                    __background.Font = (Resources.Load(@"UI/WalibiHolland-38") as GameObject).GetComponent<dfFontBase>();
                    __background.AllowSignalEvents = false;
                    __background.TextColor = new Color32(255, 246, 110, 255);
                    __background.TextOutline = true;
                    __background.TextOutlineSize = 2;
                    __background.TextOutlineColor = new Color32(255, 93, 150, 255);
                    __background.BackgroundSprite = "background-1";
                    __background.FrameSprite = "window-frame";
                    __background.HeaderSprite = "window-header";
                    __background.OverlayLeftSprite = "window-overlay-left";
                    __background.OverlayRightSprite = "window-overlay-right";
                    __background.HeaderPadding = new Rect(60, 14, 60, -6);
                    __background.BackgroundPadding = new Rect(30, 18, 30, 75);
                    __background.OverlayLeftOffset = new Vector3(-7, -31, 0f);
                    __background.OverlayRightOffset = new Vector3(7, -28, 0f);
                    // The background fills the whole container.
                    __background.Width = __mainContainer.Width * 100 / 100;
                    __background.Height = __mainContainer.Height * 100 / 100;
                    __background.RelativePosition = new Vector3(0, 0, 0f);
                    UIList __wallpaperList = __mainContainer.AddControl<UIList>();
                    __wallpaperList.Atlas = __atlas;
                    __wallpaperList.AllowSignalEvents = false;
                    __wallpaperList.name = "wallpaperList";
                    __wallpaperList.Height = 160f;
                    __wallpaperList.ItemRendererWidth = 150f;
                    __wallpaperList.ItemRendererHeight = 150f;
                    __wallpaperList.FlowDirection = dfScrollPanel.LayoutDirection.Horizontal;
                    // Margins of 50 on each side give 630 - 100 = 530 wide, laid out horizontally
                    // in 150 by 150 cells.
                    __wallpaperList.Width = __mainContainer.Width - 50 - 50;
                    __wallpaperList.RelativePosition = new Vector3(50, 65, 0f);
                    dfLabel __titleLabel = __mainContainer.AddControl<dfLabel>();
                    __titleLabel.IsInteractive = false;
                    __titleLabel.Atlas = __atlas;
                    __titleLabel.Font = (Resources.Load(@"UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                    __titleLabel.AllowSignalEvents = false;
                    __titleLabel.AutoSize = true;
                    __titleLabel.Color = new Color32(255, 246, 110, 255);
                    __titleLabel.DisabledColor = new Color32(255, 246, 110, 255);
                    __titleLabel.Outline = true;
                    __titleLabel.OutlineSize = 2;
                    __titleLabel.OutlineColor = new Color32(255, 93, 150, 255);
                    __titleLabel.Text = "CHOOSE WALLPAPER";
                    // With AutoSize on, the width reflects the text set above, so the text must be
                    // set before this centring.
                    __titleLabel.RelativePosition = new Vector3((__mainContainer.Width - __titleLabel.Width) / 2f, 30, 0f);
                    UIButton __closeButton = __mainContainer.AddControl<UIButton>();
                    __closeButton.Atlas = __atlas;
                    __closeButton.Font = (Resources.Load(@"UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                    __closeButton.AllowSignalEvents = false;
                    __closeButton.BackgroundSprite = "button-skin-up-small";
                    __closeButton.PressedSprite = "button-skin-down-small";
                    __closeButton.IconSprite = "icon-cross-small";
                    __closeButton.IconOffset = new Vector2(15, 14);
                    __closeButton.name = "closeButton";
                    // Subtracting -6 adds 6, so the button overhangs the container's right edge by
                    // 6 and its top edge by 12.
                    __closeButton.RelativePosition = new Vector3(__mainContainer.Width - __closeButton.Width - -6, -12, 0f);
                    dfPanel __priceContainer = __mainContainer.AddControl<dfPanel>();
                    __priceContainer.IsInteractive = false;
                    __priceContainer.Atlas = __atlas;
                    __priceContainer.AllowSignalEvents = false;
                    __priceContainer.name = "priceContainer";
                    __priceContainer.Width = 203f;
                    __priceContainer.Height = 85f;
                    __priceContainer.Pivot = dfPivotPoint.MiddleCenter;
                    // Centred at the bottom with a 5-unit gap: x = (630 - 203) / 2 = 213.5, y =
                    // 310 - 85 - 5 = 220.
                    __priceContainer.RelativePosition = new Vector3((__mainContainer.Width - __priceContainer.Width) / 2f, __mainContainer.Height - __priceContainer.Height - 5, 0f);
                    {
                        UIButton __purchaseButton = __priceContainer.AddControl<UIButton>();
                        __purchaseButton.Atlas = __atlas;
                        __purchaseButton.Font = (Resources.Load(@"UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                        __purchaseButton.AllowSignalEvents = false;
                        __purchaseButton.BackgroundSprite = "button-tag-skin-up-large";
                        __purchaseButton.PressedSprite = "button-tag-skin-up-large";
                        __purchaseButton.Pivot = dfPivotPoint.MiddleCenter;
                        __purchaseButton.name = "purchaseButton";
                        __purchaseButton.RelativePosition = new Vector3(0, 0, 0f);
                        SpriteGlintFx __coinOnlyPriceIcon = __priceContainer.AddControl<SpriteGlintFx>();
                        __coinOnlyPriceIcon.IsInteractive = false;
                        __coinOnlyPriceIcon.Atlas = __atlas;
                        __coinOnlyPriceIcon.AllowSignalEvents = false;
                        __coinOnlyPriceIcon.name = "coinOnlyPriceIcon";
                        __coinOnlyPriceIcon.SpriteName = "icon-coin-small";
                        // The coin-only and crystal-only icons share one spot, 10 in and 22 above
                        // the bottom; the two single-price labels below likewise share x 55, 24
                        // above the bottom.
                        __coinOnlyPriceIcon.RelativePosition = new Vector3(10, __priceContainer.Height - __coinOnlyPriceIcon.Height - 22, 0f);
                        SpriteGlintFx __crystalOnlyPriceIcon = __priceContainer.AddControl<SpriteGlintFx>();
                        __crystalOnlyPriceIcon.IsInteractive = false;
                        __crystalOnlyPriceIcon.Atlas = __atlas;
                        __crystalOnlyPriceIcon.AllowSignalEvents = false;
                        __crystalOnlyPriceIcon.name = "crystalOnlyPriceIcon";
                        __crystalOnlyPriceIcon.SpriteName = "icon-crystal-small";
                        __crystalOnlyPriceIcon.RelativePosition = new Vector3(10, __priceContainer.Height - __crystalOnlyPriceIcon.Height - 22, 0f);
                        // The icons for a two-currency price are stacked: the coin 44 above the
                        // bottom, the crystal flush with the bottom edge.
                        SpriteGlintFx __coinPriceIcon = __priceContainer.AddControl<SpriteGlintFx>();
                        __coinPriceIcon.IsInteractive = false;
                        __coinPriceIcon.Atlas = __atlas;
                        __coinPriceIcon.AllowSignalEvents = false;
                        __coinPriceIcon.name = "coinPriceIcon";
                        __coinPriceIcon.SpriteName = "icon-coin-small";
                        __coinPriceIcon.RelativePosition = new Vector3(12, __priceContainer.Height - __coinPriceIcon.Height - 44, 0f);
                        SpriteGlintFx __crystalPriceIcon = __priceContainer.AddControl<SpriteGlintFx>();
                        __crystalPriceIcon.IsInteractive = false;
                        __crystalPriceIcon.Atlas = __atlas;
                        __crystalPriceIcon.AllowSignalEvents = false;
                        __crystalPriceIcon.name = "crystalPriceIcon";
                        __crystalPriceIcon.SpriteName = "icon-crystal-small";
                        __crystalPriceIcon.RelativePosition = new Vector3(6, __priceContainer.Height - __crystalPriceIcon.Height - 0, 0f);
                        dfLabel __coinOnlyPriceLabel = __priceContainer.AddControl<dfLabel>();
                        __coinOnlyPriceLabel.IsInteractive = false;
                        __coinOnlyPriceLabel.Atlas = __atlas;
                        __coinOnlyPriceLabel.Font = (Resources.Load(@"UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                        __coinOnlyPriceLabel.AllowSignalEvents = false;
                        __coinOnlyPriceLabel.AutoSize = true;
                        __coinOnlyPriceLabel.Color = new Color32(255, 246, 110, 255);
                        __coinOnlyPriceLabel.DisabledColor = new Color32(255, 246, 110, 255);
                        __coinOnlyPriceLabel.Outline = true;
                        __coinOnlyPriceLabel.OutlineSize = 2;
                        __coinOnlyPriceLabel.OutlineColor = new Color32(255, 93, 150, 255);
                        __coinOnlyPriceLabel.name = "coinOnlyPriceLabel";
                        __coinOnlyPriceLabel.RelativePosition = new Vector3(55, __priceContainer.Height - __coinOnlyPriceLabel.Height - 24, 0f);
                        dfLabel __crystalOnlyPriceLabel = __priceContainer.AddControl<dfLabel>();
                        __crystalOnlyPriceLabel.IsInteractive = false;
                        __crystalOnlyPriceLabel.Atlas = __atlas;
                        __crystalOnlyPriceLabel.Font = (Resources.Load(@"UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                        __crystalOnlyPriceLabel.AllowSignalEvents = false;
                        __crystalOnlyPriceLabel.AutoSize = true;
                        __crystalOnlyPriceLabel.Color = new Color32(255, 246, 110, 255);
                        __crystalOnlyPriceLabel.DisabledColor = new Color32(255, 246, 110, 255);
                        __crystalOnlyPriceLabel.Outline = true;
                        __crystalOnlyPriceLabel.OutlineSize = 2;
                        __crystalOnlyPriceLabel.OutlineColor = new Color32(255, 93, 150, 255);
                        __crystalOnlyPriceLabel.name = "crystalOnlyPriceLabel";
                        __crystalOnlyPriceLabel.RelativePosition = new Vector3(55, __priceContainer.Height - __crystalOnlyPriceLabel.Height - 24, 0f);
                        dfLabel __coinPriceLabel = __priceContainer.AddControl<dfLabel>();
                        __coinPriceLabel.IsInteractive = false;
                        __coinPriceLabel.Atlas = __atlas;
                        __coinPriceLabel.Font = (Resources.Load(@"UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                        __coinPriceLabel.AllowSignalEvents = false;
                        __coinPriceLabel.AutoSize = true;
                        __coinPriceLabel.Color = new Color32(255, 246, 110, 255);
                        __coinPriceLabel.DisabledColor = new Color32(255, 246, 110, 255);
                        __coinPriceLabel.Outline = true;
                        __coinPriceLabel.OutlineSize = 2;
                        __coinPriceLabel.OutlineColor = new Color32(255, 93, 150, 255);
                        __coinPriceLabel.name = "coinPriceLabel";
                        // The two-price labels follow the same stacking, 43 and 9 above the
                        // bottom, at x 55 beside their icons.
                        __coinPriceLabel.RelativePosition = new Vector3(55, __priceContainer.Height - __coinPriceLabel.Height - 43, 0f);
                        dfLabel __crystalPriceLabel = __priceContainer.AddControl<dfLabel>();
                        __crystalPriceLabel.IsInteractive = false;
                        __crystalPriceLabel.Atlas = __atlas;
                        __crystalPriceLabel.Font = (Resources.Load(@"UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                        __crystalPriceLabel.AllowSignalEvents = false;
                        __crystalPriceLabel.AutoSize = true;
                        __crystalPriceLabel.Color = new Color32(255, 246, 110, 255);
                        __crystalPriceLabel.DisabledColor = new Color32(255, 246, 110, 255);
                        __crystalPriceLabel.Outline = true;
                        __crystalPriceLabel.OutlineSize = 2;
                        __crystalPriceLabel.OutlineColor = new Color32(255, 93, 150, 255);
                        __crystalPriceLabel.name = "crystalPriceLabel";
                        __crystalPriceLabel.RelativePosition = new Vector3(55, __priceContainer.Height - __crystalPriceLabel.Height - 9, 0f);
                        dfLabel __soldLabel = __priceContainer.AddControl<dfLabel>();
                        __soldLabel.IsInteractive = false;
                        __soldLabel.Atlas = __atlas;
                        __soldLabel.Font = (Resources.Load(@"UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
                        __soldLabel.AllowSignalEvents = false;
                        __soldLabel.AutoSize = false;
                        __soldLabel.Color = new Color32(255, 246, 110, 255);
                        __soldLabel.DisabledColor = new Color32(255, 246, 110, 255);
                        __soldLabel.Outline = true;
                        __soldLabel.OutlineSize = 2;
                        __soldLabel.OutlineColor = new Color32(255, 93, 150, 255);
                        __soldLabel.name = "soldLabel";
                        __soldLabel.Text = Localization.LocalizationManager.Instance.GetString("SOLD");
                        __soldLabel.AutoHeight = true;
                        __soldLabel.TextAlignment = UnityEngine.TextAlignment.Center;
                        // Fixed width of 203 - 8 - 47 = 148 starting at x 8, with auto height so
                        // the centred text wraps within that band; the label is then centred
                        // vertically.
                        __soldLabel.Width = __priceContainer.Width - 8 - 47;
                        __soldLabel.RelativePosition = new Vector3(8, (__priceContainer.Height - __soldLabel.Height) / 2f, 0f);
                    }
                }
            }

            Root = __root;
        }

        #endregion
    }
}
