/*
 * Runs the shop popup where the player picks up to three decorations for a location and buys the
 * ones they do not yet own. Opening copies the three equipped ids from the user profile into a
 * draft array. Clicks on the arrows, icons or pick labels move a slot through a fixed catalogue,
 * skipping ids already chosen in other slots, and the location view previews each choice once its
 * assets are loaded. A running price totals only unowned picks. On close, owned or empty picks are
 * saved to the profile, unpaid picks are reverted to the saved ones, and assets loaded only for
 * browsing are released.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UI;
using Configs;
using Saves;
using Game.Core;
using Game.LocationItems;
using Assets;
using Utils;

namespace Game.UI
{
    /// <summary>
    /// The layout key goes with the control tree built by hand in __InitializeControl_Universal;
    /// every control name set there is a string that Find and OnClick look up later.
    /// </summary>
    [UILayout("shop_upgrade_entertainment_popup")]
    public class UpgradeEntertainmentPopup : UpgradeItemPopupBase
    {
        /// <summary>
        /// The catalogue the slot arrows cycle through, in this order; GetAvailableItemId wraps
        /// from the last entry to the first and back, so reordering changes what each arrow shows
        /// next.
        /// </summary>
        static readonly string[] AvailableItemIds = new string[] {
            "Configs/Entertainments/xmas_tree_1",
            "Configs/Entertainments/snowman_1",
            "Configs/Entertainments/gingerbread_house_1",

            "Configs/Entertainments/tv_1",
            "Configs/Entertainments/tv_2",
            "Configs/Entertainments/pot_plant_1",
            "Configs/Entertainments/pot_plant_2",
            "Configs/Entertainments/book_shelf_1",
            "Configs/Entertainments/magazines_1",
            "Configs/Entertainments/fireplace_1",
            "Configs/Entertainments/fireplace_2",
            "Configs/Entertainments/fish_bowl_1",
            "Configs/Entertainments/fish_bowl_2",
            "Configs/Entertainments/sea_lion_1",
            "Configs/Entertainments/sea_lion_2",
        };

        /// <summary>
        /// Each slot's numeric value (0, 1, 2) is cast to int and used as an index into
        /// selectedItemIds and into locationView.Entertainments, so the two must stay in step with
        /// this order.
        /// </summary>
        enum SlotType
        {
            Slot_0,
            Slot_1,
            Slot_2,
        };

        /// <summary>
        /// Supplies the asset loader and the three entertainment views that show previews and the
        /// final choice in the location.
        /// </summary>
        LocationView locationView;

        /// <summary>
        /// The draft selection, one id per slot; null or empty means the slot is empty. It can
        /// differ from the profile until OnPurchased or OnClosed writes it back.
        /// </summary>
        string[]                selectedItemIds = new string[ 3 ];
        /// <summary>
        /// Refilled by Open with the ids equipped when the popup opens.
        /// </summary>
        HashSet<string>         initialItemIds = new HashSet<string>();
        /// <summary>
        /// Every asset id known to this popup: those of the items equipped at Open plus those of
        /// every item browsed in NavigateItem. OnClosed removes any of these that the final choice
        /// no longer needs.
        /// </summary>
        HashSet<string>         loadedAssetIds = new HashSet<string>();
        /// <summary>
        /// Scratch set reused twice: in NavigateItem for the assets of the item just picked, and in
        /// OnClosed for the assets of the items that stay equipped.
        /// </summary>
        HashSet<string>         tempAssetIds = new HashSet<string>();

        /// <summary>
        /// Found once in Setup; it shows the description of the last item navigated to and is
        /// emptied on Open and on cancel.
        /// </summary>
        dfLabel descriptionLabel;

        /// <summary>
        /// The slot waiting for an asynchronous load; it holds one value, so it is only valid while
        /// the popup is disabled during that load.
        /// </summary>
        SlotType selectedSlotType;

        /// <summary>
        /// The order matters: InitializeControl builds the tree, Setup can then look up
        /// descriptionLabel, and Open needs that label to clear it.
        /// </summary>
        public UpgradeEntertainmentPopup( LocationView locationView )
        {
            this.locationView = locationView;

            // Picks the layout for the current asset classification and sets Root; throws for any
            // classification it does not list.
            InitializeControl();

            // Needs the control tree from InitializeControl to exist, or Find has nothing to
            // search.
            Setup();

            // The popup opens immediately, with no delay.
            Open( 0 );
        }

        /// <summary>
        /// Caches the description label so the navigation and cancel handlers can update it without
        /// a lookup each time.
        /// </summary>
        void Setup()
        {
            descriptionLabel = Find< dfLabel >( "descriptionLabel" );         
        }

        /// <summary>
        /// Resets the draft to what the profile currently has equipped, so any browsing from a
        /// previous opening is discarded before the slots are redrawn.
        /// </summary>
        public override void Open( float delay = 0 )
        {
            // The price is hidden here and then shown again by UpdateTotalPrice below, which sums
            // what the fresh draft would cost.
            HidePrice();
            descriptionLabel.Text = string.Empty;

            // Each of the three profile fields maps to one slot index; the same mapping is
            // repeated in OnPurchased and OnClosed.
            selectedItemIds[ 0 ] = UserProfile.Current.EntertainmentId_0;
            selectedItemIds[ 1 ] = UserProfile.Current.EntertainmentId_1;
            selectedItemIds[ 2 ] = UserProfile.Current.EntertainmentId_2;

            // Both sets are cleared so that loadedAssetIds starts from the equipped items only;
            // browsing in NavigateItem adds to it from here.
            initialItemIds.Clear();
            loadedAssetIds.Clear();
            for ( int i = 0; i < 3; ++i )
            {
                var itemId = selectedItemIds[ i ];
                // Empty slots add no id and no assets.
                if ( !string.IsNullOrEmpty( itemId ) )
                {
                    initialItemIds.Add( itemId );

                    // MergeAssetIds adds this item's asset ids into the given set; a set means
                    // assets shared by several items are counted once.
                    var config = ConfigFactory.Instance.GetConfig< EntertainmentConfig >( itemId );
                    config.MergeAssetIds( loadedAssetIds );                    
                }
            }
  
            // All three slots are redrawn from the freshly copied draft, before the price is
            // computed from the same draft.
            SetupItemSlot( SlotType.Slot_0 );
            SetupItemSlot( SlotType.Slot_1 );
            SetupItemSlot( SlotType.Slot_2 );

            // With the draft equal to what is equipped, every non-empty slot is normally owned, so
            // the total here is usually zero.
            UpdateTotalPrice();

            // The base Open runs last, after every control has its content for this opening.
            base.Open( delay );
        }              

        /// <summary>
        /// Redraws one slot from selectedItemIds: icon, owned tick, pick label and cancel button.
        /// The switch only chooses control names; the naming pattern ends in the slot number.
        /// </summary>
        void SetupItemSlot( SlotType slotType )
        {
            string iconId = null;
            string clear = null;
            string owned = null;
            string select = null;
            // These names must match those given in __InitializeControl_Universal exactly, or Find
            // returns nothing for them.
            switch ( slotType )
            {
            case SlotType.Slot_0:
                iconId = "itemIcon_0";
                clear = "itemCancel_0"; 
                owned = "itemOwnedTick_0";
                select = "itemSelectLabel_0";
                break;
            case SlotType.Slot_1:
                iconId = "itemIcon_1";
                clear = "itemCancel_1";
                owned = "itemOwnedTick_1";
                select = "itemSelectLabel_1";
                break;
            case SlotType.Slot_2:
                iconId = "itemIcon_2";
                clear = "itemCancel_2";
                owned = "itemOwnedTick_2";
                select = "itemSelectLabel_2";
                break;
            }

            // The enum value doubles as the array index, as elsewhere in this class.
            var itemId = selectedItemIds[ (int)slotType ];
            var iconSprite = Find< dfTextureSprite >( iconId );
            var ownedSign = Find( owned );
            var selectControl = Find( select ); 
            
            // The previous icon texture is detached and unloaded before a new one is assigned, so
            // switching items does not keep every viewed icon in memory.
            var texture = iconSprite.Texture;
            if ( texture != null )
            {
                // The sprite is cleared first so it no longer refers to the texture that is about
                // to be unloaded.
                iconSprite.Texture = null;
                UnityEngine.Resources.UnloadAsset( texture );              
            }            

            // An empty slot shows only the interactive pick label, which covers the whole slot so
            // a tap on it starts navigation.
            if ( string.IsNullOrEmpty( itemId ) )
            {
                iconSprite.IsVisible = false;
                ownedSign.IsVisible = false;
                selectControl.IsVisible = true;
            }
            else
            {
                // The icon comes from ResourceCache by the config's IconTextureId; it is cast to
                // Texture, so a non-texture asset leaves the sprite with a null texture.
                var config = ConfigFactory.Instance.GetConfig< EntertainmentConfig >( itemId );
                iconSprite.Texture = ResourceCache.GetAsset( config.IconTextureId ) as Texture;
                iconSprite.IsVisible = true;
                // The tick shows whether the player already owns this item, which is what decides
                // if it counts toward the price.
                ownedSign.IsVisible = UserProfile.Current.HasItem( itemId );                
                selectControl.IsVisible = false;
            }

            // The cancel button is shown only when the slot holds an item, so an empty slot cannot
            // be cancelled.
            var cancelControl = Find( clear );
            cancelControl.IsVisible = !string.IsNullOrEmpty( itemId );
        }       

        /// <summary>
        /// Returns the id a slot should move to. For an empty slot it is the first catalogue entry
        /// not used by any slot. Otherwise it starts at the current id's position and steps by one
        /// in the chosen direction, wrapping around, until it finds an id no slot holds.
        /// </summary>
        string GetAvailableItemId( string itemId, bool forward )
        {
            // An empty slot ignores the direction: both arrows give the first free catalogue
            // entry.
            if ( string.IsNullOrEmpty( itemId ) )
            {
                for ( int i = 0; i < AvailableItemIds.Length; ++i )
                {
                    var availableItemId = AvailableItemIds[ i ];
                    if ( !string.IsNullOrEmpty( availableItemId ) )
                    {
                        // Array.IndexOf against the draft makes ids unique across the three slots;
                        // an id held by another slot is skipped.
                        if ( Array.IndexOf( selectedItemIds, availableItemId ) == -1 )
                        {
                            return availableItemId;
                        }
                    }                    
                }
            }

            // The search starts at the current id itself; since the slot being moved still holds
            // it, that first check fails and the loop steps on.
            var index = Array.IndexOf( AvailableItemIds, itemId );

            // Worked example: slot 0 holds tv_1 (position 3) and slot 1 holds tv_2 (position 4).
            // Forward checks 3 (taken), 4 (taken), then 5, pot_plant_1, which is returned.
            var step = forward ? 1 : -1;

            string result = null;
            // Stops at the first free id; with three slots and fifteen entries, at most three
            // positions can be taken.
            while ( result == null )
            {            
                var id = AvailableItemIds[ index ];
                if ( Array.IndexOf( selectedItemIds, id ) == -1 )
                {
                    result = id;
                    break;
                }

                // Wrapping keeps the index in range: stepping back from position 0 lands on the
                // last entry (14), and stepping forward past 14 lands on 0.
                index += step;
                if ( index < 0 )
                {
                    index = AvailableItemIds.Length - 1;
                }
                else if ( index >= AvailableItemIds.Length )
                {
                    index = 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Dispatches on the name of the clicked control, so these strings must match the names
        /// given when the controls were built.
        /// </summary>
        protected override void OnClick( dfControl source )
        {
            switch ( source.name )
            {
            // The totals are computed again at click time from the current draft rather than taken
            // from what the price display shows.
            case "purchaseButton":
                int coinPrice;
                int crystalPrice;
                // Owned and empty slots add nothing, so the totals cover only items still to be
                // bought.
                CalculateTotalPrice( out coinPrice, out crystalPrice );
                Purchase( coinPrice, crystalPrice );
                break;
            case "closeButton":
                Close();
                break;
            // The icon, the right arrow and the pick label of a slot all move it forward through
            // the catalogue.
            case "itemIcon_0":
            case "itemSelectRight_0":
            case "itemSelectLabel_0":
                NavigateItem( SlotType.Slot_0, true );
                break;
            case "itemIcon_1": 
            case "itemSelectRight_1":
            case "itemSelectLabel_1":
                NavigateItem( SlotType.Slot_1, true );
                break;
            case "itemIcon_2": 
            case "itemSelectRight_2":
            case "itemSelectLabel_2":
                NavigateItem( SlotType.Slot_2, true );
                break;
            // Only the left arrow moves backward.
            case "itemSelectLeft_0":
                NavigateItem( SlotType.Slot_0, false );
                break;
            case "itemSelectLeft_1":
                NavigateItem( SlotType.Slot_1, false ); 
                break;
            case "itemSelectLeft_2":
                NavigateItem( SlotType.Slot_2, false ); 
                break;
            // Cancel empties the draft slot and the preview; the profile is only changed when the
            // popup closes.
            case "itemCancel_0":
                CancelItem( SlotType.Slot_0 );
                break;
            case "itemCancel_1":
                CancelItem( SlotType.Slot_1 );
                break;
            case "itemCancel_2":
                CancelItem( SlotType.Slot_2 );
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Moves one slot to its next free item, then redraws it, updates the price and
        /// description, and previews the item in the location, loading its assets first when they
        /// are not ready.
        /// </summary>
        void NavigateItem( SlotType slotType, bool forward )
        {
            var index = (int)slotType;
  
            var currentItemId = selectedItemIds[ index ];
            // GetAvailableItemId never returns an id held by another slot, so the three slots stay
            // distinct.
            var newItemId = GetAvailableItemId( currentItemId, forward );
            selectedItemIds[ index ] = newItemId;          
 
            // The slot and the price are updated at once, before any asset load finishes; only the
            // preview in the location waits.
            SetupItemSlot( slotType );
            UpdateTotalPrice();

            // The config is fetched with the new id, which comes from the catalogue and so is not
            // empty.
            var entertainmentConfig = ConfigFactory.Instance.GetConfig< EntertainmentConfig >( newItemId );

            descriptionLabel.Text = Localization.LocalizationManager.String( entertainmentConfig.Description );
            ScrollLabel( descriptionLabel, Find( "descriptionContainer" ) );

            // tempAssetIds is cleared so it holds only this item's assets, which is the set the
            // readiness check and the load use.
            tempAssetIds.Clear();
            entertainmentConfig.MergeAssetIds( tempAssetIds );
            // The same assets are also recorded in loadedAssetIds so that OnClosed can remove them
            // if the item is not kept.
            entertainmentConfig.MergeAssetIds( loadedAssetIds );

            // When everything is already loaded, the location view is switched to the item right
            // away with no callback.
            if ( locationView.GameAssetLoader.AreAssetsReady( tempAssetIds ) )
            {
                UpdateItem( slotType );
            }
            else
            {
                // The popup is disabled until the load reports back, and OnAllAssetsReady enables
                // it again.
                IsEnabled = false;

                // Remembers which slot the pending load is for, since the callback receives only
                // an asset id.
                selectedSlotType = slotType;

                // The handler is attached before LoadAssets starts, so it is in place even if the
                // loader raises the event during that call.
                locationView.GameAssetLoader.AllAssetsReady += OnAllAssetsReady;
                locationView.GameAssetLoader.LoadAssets( tempAssetIds );
            }   
        }

        /// <summary>
        /// One-shot completion handler for the load started in NavigateItem; the asset id passed in
        /// is not used.
        /// </summary>
        void OnAllAssetsReady( string assetId )
        {
            // Detaching first means a later AllAssetsReady from other loads does not update this
            // popup again.
            locationView.GameAssetLoader.AllAssetsReady -= OnAllAssetsReady;

            UpdateItem( selectedSlotType );
            IsEnabled = true;
        }

        /// <summary>
        /// Previews the draft item of a slot by pointing the matching entertainment view in the
        /// location at its config id.
        /// </summary>
        void UpdateItem( SlotType slotType )
        {
            var itemId = selectedItemIds[ (int)slotType ];

            // locationView.Entertainments is indexed by the same slot number as selectedItemIds.
            var itemView = locationView.Entertainments[ (int)slotType ];
            itemView.Logic.ConfigId = itemId;                   
        }

        /// <summary>
        /// Clears one slot in the draft and in the location preview; assets loaded for the removed
        /// item stay until OnClosed.
        /// </summary>
        void CancelItem( SlotType slotType )
        {
            var index = (int)slotType;
            // The description is cleared too, so the label never describes an item no longer
            // shown.
            selectedItemIds[ index ] = null;

            SetupItemSlot( slotType );
            UpdateTotalPrice();

            descriptionLabel.Text = string.Empty;
            ScrollLabel( descriptionLabel, Find( "descriptionContainer" ) );

            // A null ConfigId is used here for a slot with nothing placed in it.
            var itemView = locationView.Entertainments[ (int)slotType ];
            itemView.Logic.ConfigId = null;            
        }

        /// <summary>
        /// Recomputes the totals for the current draft and passes them to the base class's price
        /// display.
        /// </summary>
        void UpdateTotalPrice()
        {
            int coinPrice = 0;
            int crystalPrice = 0; 
 
            CalculateTotalPrice( out coinPrice, out crystalPrice );
            ShowPrice( coinPrice, crystalPrice );
        }

        /// <summary>
        /// Sums coin and crystal prices of every selected item the player does not own. Example:
        /// slot 0 owned, slot 1 an unowned item at 500 coins, slot 2 an unowned item at 300 coins
        /// and 2 crystals gives 800 coins and 2 crystals.
        /// </summary>
        void CalculateTotalPrice( out int coinPrice, out int crystalPrice )
        {                
            coinPrice = 0;
            crystalPrice = 0;          

            for ( int i = 0; i < selectedItemIds.Length; ++i )
            {
                var itemId = selectedItemIds[ i ];
                // Short-circuit order matters: an empty slot counts as owned, so HasItem and
                // GetConfig are never called with an empty id.
                var isItemOwned = string.IsNullOrEmpty( itemId ) || UserProfile.Current.HasItem( itemId );

                if ( !isItemOwned )
                {
                    var entertainmentConfig = ConfigFactory.Instance.GetConfig< EntertainmentConfig >( itemId );

                    coinPrice += entertainmentConfig.CoinPrice;
                    crystalPrice += entertainmentConfig.CrystalPrice;
                }
            }
        }

        /// <summary>
        /// Grants each selected item the player does not yet own, one at a time: it is added to the
        /// inventory, recorded in stats, ticked as owned, saved into its profile slot and announced
        /// through the purchase event.
        /// </summary>
        protected override void OnPurchased()
        {
            for ( int i = 0; i < 3; ++i )
            {
                var itemId = selectedItemIds[ i ];
                if ( !string.IsNullOrEmpty( itemId ) )
                {                                    
                    // Items already owned are skipped here, so they are neither charged nor
                    // announced twice; such a slot is saved to the profile by OnClosed.
                    if ( !UserProfile.Current.HasItem( itemId ) )
                    {                          
                        // An amount of 1 makes HasItem true from here on, so CalculateTotalPrice
                        // and OnClosed treat the item as owned.
                        UserProfile.Current.SetItemAmount( itemId, 1 );
                        StatUtil.EntertainmentPurchased( itemId );

                        // Builds the tick name from the slot index, for example "itemOwnedTick_2",
                        // the same name used when the controls are built.
                        var ownedControlId = "itemOwnedTick_" + i.ToString();
                        var control = Find( ownedControlId );
                        control.IsVisible = true;

                        // Slot index maps to the matching profile field, as in Open.
                        if ( i == 0 )
                        {
                            UserProfile.Current.EntertainmentId_0 = itemId;
                        }
                        else if ( i == 1 )
                        {
                            UserProfile.Current.EntertainmentId_1 = itemId;                           
                        }
                        else if ( i == 2 )
                        {
                            UserProfile.Current.EntertainmentId_2 = itemId;
                        }

                        // Raised once per item bought, so buying two items in one purchase raises
                        // it twice.
                        RaiseUpgradePurchasedEvent( ShopItemType.Entertainment, itemId );                                                                     
                    }       
                }                
            }

            // Runs after every slot has been processed.
            ShowSold();
        }

        /// <summary>
        /// Commits or reverts each slot, then releases assets loaded while browsing that the final
        /// choice no longer uses, and finally raises the update event.
        /// </summary>
        protected override void OnClosed()
        {
            // tempAssetIds is reused here as the set of assets to keep.
            tempAssetIds.Clear();

            for ( int i = 0; i < 3; ++i )
            {                
                var itemId = selectedItemIds[ i ];
                var itemView = locationView.Entertainments[ i ];
                // Owned and empty picks are kept: the view shows them and the profile slot is
                // updated, which is how swapping between owned items or clearing a slot is saved.
                if ( string.IsNullOrEmpty( itemId ) || UserProfile.Current.HasItem( itemId ) )
                {
                    itemView.Logic.ConfigId = itemId;

                    if ( i == 0 )
                    { 
                        UserProfile.Current.EntertainmentId_0 = itemId;
                    }
                    else if ( i == 1 )
                    {
                        UserProfile.Current.EntertainmentId_1 = itemId;
                    }
                    else if ( i == 2 )
                    {
                        UserProfile.Current.EntertainmentId_2 = itemId;
                    }
                }
                else
                {
                    // An unowned pick was never paid for, so the slot falls back to the id saved
                    // in the profile and the view is reset to that.
                    if ( i == 0 )
                    { 
                        itemId = UserProfile.Current.EntertainmentId_0;
                    }
                    else if ( i == 1 )
                    {
                        itemId = UserProfile.Current.EntertainmentId_1;
                    }
                    else if ( i == 2 )
                    {
                        itemId = UserProfile.Current.EntertainmentId_2;
                    }

                    itemView.Logic.ConfigId = itemId;
                }        
                
                // After either branch itemId is what stays in the slot, so its assets are added to
                // the keep set.
                if ( !string.IsNullOrEmpty( itemId ) )
                {
                    var entertainmentConfig = ConfigFactory.Instance.GetConfig< EntertainmentConfig >( itemId );

                    entertainmentConfig.MergeAssetIds( tempAssetIds );
                }
            }

            // Example: opened with tv_1 in slot 0, browsed to fish_bowl_1 without buying, then
            // closed. Slot 0 reverts to tv_1, and fish_bowl_1's assets, being in loadedAssetIds
            // but not in the keep set, are removed unless tv_1 shares them.
            foreach ( var item in loadedAssetIds )
            {
                if ( !tempAssetIds.Contains( item ) )
                {
                    locationView.GameAssetLoader.RemoveAsset( item );
                }
            }
                       
            // Raised after the profile and the views are settled.
            RaiseUpgradeUpdatedEvent();
        }

        /// <summary>
        /// All six listed classifications use the same universal layout, whose sizes are scaled
        /// from the classified screen size; any other value throws.
        /// </summary>
        protected override void InitializeControl()
        {
            switch ( AssetClassificationUtil.Current )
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
            // The exception message includes the unsupported classification.
            default:
                throw new Exception( "Current AssetClassification is not supported:" + AssetClassificationUtil.Current );
            }
        }

        /// <summary>
        /// Builds the whole popup tree in code: a full-screen root, a 710 by 360 main window, three
        /// item slots, a close button, a description strip, a title and a price area. The names set
        /// here are the keys used by Find and OnClick.
        /// </summary>
        void __InitializeControl_Universal()
        {
            // The root panel is created through the UI manager; every other control is added
            // beneath it and the finished tree is set as Root at the end.
            var control_3 = global::UI.UIManager.Instance.AddControl< dfPanel >();
            var atlas_4 = ( UnityEngine.Resources.Load( "UI/UIAtlas" ) as GameObject ).GetComponent< dfAtlas >();
            control_3.Atlas = atlas_4;
            control_3.AllowSignalEvents = false;
            control_3.name = "upgradeEntertainmentPopup";
            // Multiplying by 100 and dividing by 100 leaves the size unchanged, so the root covers
            // the classified screen exactly.
            control_3.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100f / 100f;
            control_3.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100f / 100f;
            control_3.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var panel_19 = control_3.AddControl< dfPanel >(  );
            panel_19.Atlas = atlas_4;
            panel_19.AllowSignalEvents = false;
            panel_19.name = "mainContainer";
            panel_19.Width = 710f;
            panel_19.Height = 360f;
            panel_19.Pivot = dfPivotPoint.MiddleCenter;
            // Centred horizontally and resting on the bottom edge: on a 1136 by 640 screen the
            // window sits at x = (1136 - 710) / 2 = 213 and y = 640 - 360 = 280.
            panel_19.RelativePosition = new Vector3( ( control_3.Width - panel_19.Width ) / 2f, control_3.Height - panel_19.Height, 0f );
            
            var uiwindowbackground_21 = panel_19.AddControl< UIWindowBackground >(  );
            uiwindowbackground_21.Atlas = atlas_4;
            var dfdynamicfont_41 = ( UnityEngine.Resources.Load( "UI/WalibiHolland-38" ) as GameObject ).GetComponent< dfFontBase >(  );
            uiwindowbackground_21.Font = dfdynamicfont_41;
            uiwindowbackground_21.AllowSignalEvents = false;
            uiwindowbackground_21.TextColor = new Color32( 255, 246, 110, 255 );
            uiwindowbackground_21.TextOutline = true;
            uiwindowbackground_21.TextOutlineSize = 2;
            uiwindowbackground_21.TextOutlineColor = new Color32( 255, 93, 150, 255 );
            uiwindowbackground_21.BackgroundSprite = "background-1";
            uiwindowbackground_21.FrameSprite = "window-frame";
            uiwindowbackground_21.HeaderSprite = "window-header";
            uiwindowbackground_21.OverlayLeftSprite = "window-overlay-left";
            uiwindowbackground_21.OverlayRightSprite = "window-overlay-right";
            // These paddings and offsets are passed to the window background control, which uses
            // them to place its header, body and overlays inside the panel.
            uiwindowbackground_21.HeaderPadding = new Rect( 60f, 14f, 60f, -6f );
            uiwindowbackground_21.BackgroundPadding = new Rect( 30f, 18f, 30f, 75f );
            uiwindowbackground_21.OverlayLeftOffset = new Vector3( -7f, -31f );
            uiwindowbackground_21.OverlayRightOffset = new Vector3( 7f, -28f );
            // The background fills the main window exactly.
            uiwindowbackground_21.Width = panel_19.Width * 100f / 100f;
            uiwindowbackground_21.Height = panel_19.Height * 100f / 100f;
            uiwindowbackground_21.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var dfslicedsprite_23 = panel_19.AddControl< dfSlicedSprite >(  );
            dfslicedsprite_23.IsInteractive = false;
            dfslicedsprite_23.Atlas = atlas_4;
            dfslicedsprite_23.AllowSignalEvents = false;
            dfslicedsprite_23.SpriteName = "text-background-oval";
            dfslicedsprite_23.name = "descriptionBackground";
            dfslicedsprite_23.Height = 46f;
            // 710 minus 50 on each side gives a 610-wide strip, placed at x 50 and y 225 behind
            // the description text.
            dfslicedsprite_23.Width = panel_19.Width - 50f - 50f;
            dfslicedsprite_23.RelativePosition = new Vector3( 50f, 225f, 0f );
            
            // Each slot is a 150 by 150 panel; slots 0, 1 and 2 sit at x 70, 280 and 490, giving
            // 60 between slots and 70 of margin on both sides of the 710-wide window.
            var panel_25 = panel_19.AddControl< dfPanel >(  );
            panel_25.IsInteractive = false;
            panel_25.Atlas = atlas_4;
            panel_25.AllowSignalEvents = false;
            panel_25.name = "itemSlot_0";
            panel_25.Width = 150f;
            panel_25.Height = 150f;
            // The slot panel itself ignores input; clicks land on the icon, label, arrows and
            // cancel button placed inside it.
            panel_25.RelativePosition = new Vector3( 70f, 75f, 0f );
            
            var dfslicedsprite_27 = panel_25.AddControl< dfSlicedSprite >(  );
            dfslicedsprite_27.IsInteractive = false;
            dfslicedsprite_27.Atlas = atlas_4;
            dfslicedsprite_27.AllowSignalEvents = false;
            dfslicedsprite_27.SpriteName = "panel-booster";
            dfslicedsprite_27.Width = 150f;
            dfslicedsprite_27.Height = 150f;
            dfslicedsprite_27.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var dftexturesprite_29 = panel_25.AddControl< dfTextureSprite >(  );
            dftexturesprite_29.AllowSignalEvents = false;
            dftexturesprite_29.name = "itemIcon_0";
            dftexturesprite_29.Width = 128f;
            dftexturesprite_29.Height = 128f;
            // (150 - 128) / 2 = 11, so the 128-square icon is centred in the slot.
            dftexturesprite_29.RelativePosition = new Vector3( ( panel_25.Width - dftexturesprite_29.Width ) / 2f, ( panel_25.Height - dftexturesprite_29.Height ) / 2f, 0f );
            
            var dflabel_31 = panel_25.AddControl< dfLabel >(  );
            // The pick label covers the whole slot and accepts input, which is how a tap on an
            // empty slot reaches OnClick.
            dflabel_31.IsInteractive = true;
            dflabel_31.Atlas = atlas_4;
            var dfdynamicfont_42 = ( UnityEngine.Resources.Load( "UI/WalibiHolland-32" ) as GameObject ).GetComponent< dfFontBase >(  );
            dflabel_31.Font = dfdynamicfont_42;
            dflabel_31.AllowSignalEvents = false;
            dflabel_31.AutoSize = false;
            dflabel_31.Color = new Color32( 255, 255, 255, 255 );
            dflabel_31.DisabledColor = new Color32( 255, 255, 255, 255 );
            dflabel_31.Outline = false;
            dflabel_31.OutlineSize = 2;
            dflabel_31.OutlineColor = new Color32( 255, 93, 150, 255 );
            // The text is looked up by key in the localization manager.
            dflabel_31.name = "itemSelectLabel_0";
            dflabel_31.TextAlignment = TextAlignment.Center;
            dflabel_31.VerticalAlignment = dfVerticalAlignment.Middle;
            dflabel_31.Text = Localization.LocalizationManager.Instance.GetString( "PICK_ITEM" );
            dflabel_31.Width = panel_25.Width * 100f / 100f;
            dflabel_31.Height = panel_25.Height * 100f / 100f;
            dflabel_31.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var dfsprite_33 = panel_25.AddControl< dfSprite >(  );
            dfsprite_33.IsInteractive = false;
            dfsprite_33.Atlas = atlas_4;
            dfsprite_33.AllowSignalEvents = false;
            dfsprite_33.name = "itemOwnedTick_0";
            dfsprite_33.SpriteName = "icon-tick-small";
            // The tick sits in the bottom-right corner, 13 in from the right and 14 up from the
            // bottom.
            dfsprite_33.RelativePosition = new Vector3( panel_25.Width - dfsprite_33.Width - 13f, panel_25.Height - dfsprite_33.Height - 14f, 0f );
            
            var dfsprite_34 = panel_25.AddControl< dfSprite >(  );
            dfsprite_34.Atlas = atlas_4;
            dfsprite_34.AllowSignalEvents = false;
            dfsprite_34.SpriteName = "nav-arrow-2";
            dfsprite_34.name = "itemSelectLeft_0";
            // The left arrow starts 24 outside the slot's left edge and is centred vertically.
            dfsprite_34.RelativePosition = new Vector3( -24f, ( panel_25.Height - dfsprite_34.Height ) / 2f, 0f );
            
            var dfsprite_36 = panel_25.AddControl< dfSprite >(  );
            dfsprite_36.Atlas = atlas_4;
            dfsprite_36.AllowSignalEvents = false;
            dfsprite_36.SpriteName = "nav-arrow-2";
            dfsprite_36.Flip = dfSpriteFlip.FlipHorizontal;
            dfsprite_36.name = "itemSelectRight_0";
            // Subtracting -24 adds 24, so the mirrored right arrow ends 24 past the slot's right
            // edge, matching the left arrow.
            dfsprite_36.RelativePosition = new Vector3( panel_25.Width - dfsprite_36.Width - -24f, ( panel_25.Height - dfsprite_36.Height ) / 2f, 0f );
            
            var uibutton_38 = panel_25.AddControl< UIButton >(  );
            uibutton_38.Atlas = atlas_4;
            uibutton_38.Font = dfdynamicfont_42;
            uibutton_38.AllowSignalEvents = false;
            uibutton_38.BackgroundSprite = "button-skin-up-small";
            uibutton_38.PressedSprite = "button-skin-down-small";
            uibutton_38.IconSprite = "icon-cross-small";
            uibutton_38.IconOffset = new Vector2( 15f, 14f );
            uibutton_38.name = "itemCancel_0";
            // The cancel button overhangs the top-right corner: 20 past the right edge and 14
            // above the top.
            uibutton_38.RelativePosition = new Vector3( panel_25.Width - uibutton_38.Width - -20f, -14f, 0f );
            
            var panel_40 = panel_19.AddControl< dfPanel >(  );
            panel_40.IsInteractive = false;
            panel_40.Atlas = atlas_4;
            panel_40.AllowSignalEvents = false;
            panel_40.name = "itemSlot_1";
            panel_40.Width = 150f;
            panel_40.Height = 150f;
            // Same layout as slot 0, with names ending in _1.
            panel_40.RelativePosition = new Vector3( 280f, 75f, 0f );
            
            var dfslicedsprite_42 = panel_40.AddControl< dfSlicedSprite >(  );
            dfslicedsprite_42.IsInteractive = false;
            dfslicedsprite_42.Atlas = atlas_4;
            dfslicedsprite_42.AllowSignalEvents = false;
            dfslicedsprite_42.SpriteName = "panel-booster";
            dfslicedsprite_42.Width = 150f;
            dfslicedsprite_42.Height = 150f;
            dfslicedsprite_42.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var dftexturesprite_44 = panel_40.AddControl< dfTextureSprite >(  );
            dftexturesprite_44.AllowSignalEvents = false;
            dftexturesprite_44.name = "itemIcon_1";
            dftexturesprite_44.Width = 128f;
            dftexturesprite_44.Height = 128f;
            dftexturesprite_44.RelativePosition = new Vector3( ( panel_40.Width - dftexturesprite_44.Width ) / 2f, ( panel_40.Height - dftexturesprite_44.Height ) / 2f, 0f );
            
            var dflabel_46 = panel_40.AddControl< dfLabel >(  );
            dflabel_46.IsInteractive = true;
            dflabel_46.Atlas = atlas_4;
            dflabel_46.Font = dfdynamicfont_42;
            dflabel_46.AllowSignalEvents = false;
            dflabel_46.AutoSize = false;
            dflabel_46.Color = new Color32( 255, 255, 255, 255 );
            dflabel_46.DisabledColor = new Color32( 255, 255, 255, 255 );
            dflabel_46.Outline = false;
            dflabel_46.OutlineSize = 2;
            dflabel_46.OutlineColor = new Color32( 255, 93, 150, 255 );
            dflabel_46.name = "itemSelectLabel_1";
            dflabel_46.TextAlignment = TextAlignment.Center;
            dflabel_46.VerticalAlignment = dfVerticalAlignment.Middle;
            dflabel_46.Text = Localization.LocalizationManager.Instance.GetString( "PICK_ITEM" );
            dflabel_46.Width = panel_40.Width * 100f / 100f;
            dflabel_46.Height = panel_40.Height * 100f / 100f;
            dflabel_46.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var dfsprite_48 = panel_40.AddControl< dfSprite >(  );
            dfsprite_48.IsInteractive = false;
            dfsprite_48.Atlas = atlas_4;
            dfsprite_48.AllowSignalEvents = false;
            dfsprite_48.name = "itemOwnedTick_1";
            dfsprite_48.SpriteName = "icon-tick-small";
            dfsprite_48.RelativePosition = new Vector3( panel_40.Width - dfsprite_48.Width - 13f, panel_40.Height - dfsprite_48.Height - 14f, 0f );
            
            var dfsprite_49 = panel_40.AddControl< dfSprite >(  );
            dfsprite_49.Atlas = atlas_4;
            dfsprite_49.AllowSignalEvents = false;
            dfsprite_49.SpriteName = "nav-arrow-2";
            dfsprite_49.name = "itemSelectLeft_1";
            dfsprite_49.RelativePosition = new Vector3( -24f, ( panel_40.Height - dfsprite_49.Height ) / 2f, 0f );
            
            var dfsprite_51 = panel_40.AddControl< dfSprite >(  );
            dfsprite_51.Atlas = atlas_4;
            dfsprite_51.AllowSignalEvents = false;
            dfsprite_51.SpriteName = "nav-arrow-2";
            dfsprite_51.Flip = dfSpriteFlip.FlipHorizontal;
            dfsprite_51.name = "itemSelectRight_1";
            dfsprite_51.RelativePosition = new Vector3( panel_40.Width - dfsprite_51.Width - -24f, ( panel_40.Height - dfsprite_51.Height ) / 2f, 0f );
            
            var uibutton_53 = panel_40.AddControl< UIButton >(  );
            uibutton_53.Atlas = atlas_4;
            uibutton_53.Font = dfdynamicfont_42;
            uibutton_53.AllowSignalEvents = false;
            uibutton_53.BackgroundSprite = "button-skin-up-small";
            uibutton_53.PressedSprite = "button-skin-down-small";
            uibutton_53.IconSprite = "icon-cross-small";
            uibutton_53.IconOffset = new Vector2( 15f, 14f );
            uibutton_53.name = "itemCancel_1";
            uibutton_53.RelativePosition = new Vector3( panel_40.Width - uibutton_53.Width - -20f, -14f, 0f );
            
            var panel_55 = panel_19.AddControl< dfPanel >(  );
            panel_55.IsInteractive = false;
            panel_55.Atlas = atlas_4;
            panel_55.AllowSignalEvents = false;
            panel_55.name = "itemSlot_2";
            panel_55.Width = 150f;
            panel_55.Height = 150f;
            // Same layout as slot 0, with names ending in _2; 490 + 150 = 640 leaves a 70 margin
            // on the right.
            panel_55.RelativePosition = new Vector3( 490f, 75f, 0f );
            
            var dfslicedsprite_57 = panel_55.AddControl< dfSlicedSprite >(  );
            dfslicedsprite_57.IsInteractive = false;
            dfslicedsprite_57.Atlas = atlas_4;
            dfslicedsprite_57.AllowSignalEvents = false;
            dfslicedsprite_57.SpriteName = "panel-booster";
            dfslicedsprite_57.Width = 150f;
            dfslicedsprite_57.Height = 150f;
            dfslicedsprite_57.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var dftexturesprite_59 = panel_55.AddControl< dfTextureSprite >(  );
            dftexturesprite_59.AllowSignalEvents = false;
            dftexturesprite_59.name = "itemIcon_2";
            dftexturesprite_59.Width = 128f;
            dftexturesprite_59.Height = 128f;
            dftexturesprite_59.RelativePosition = new Vector3( ( panel_55.Width - dftexturesprite_59.Width ) / 2f, ( panel_55.Height - dftexturesprite_59.Height ) / 2f, 0f );
            
            var dflabel_61 = panel_55.AddControl< dfLabel >(  );
            dflabel_61.IsInteractive = true;
            dflabel_61.Atlas = atlas_4;
            dflabel_61.Font = dfdynamicfont_42;
            dflabel_61.AllowSignalEvents = false;
            dflabel_61.AutoSize = false;
            dflabel_61.Color = new Color32( 255, 255, 255, 255 );
            dflabel_61.DisabledColor = new Color32( 255, 255, 255, 255 );
            dflabel_61.Outline = false;
            dflabel_61.OutlineSize = 2;
            dflabel_61.OutlineColor = new Color32( 255, 93, 150, 255 );
            dflabel_61.name = "itemSelectLabel_2";
            dflabel_61.TextAlignment = TextAlignment.Center;
            dflabel_61.VerticalAlignment = dfVerticalAlignment.Middle;
            dflabel_61.Text = Localization.LocalizationManager.Instance.GetString( "PICK_ITEM" );
            dflabel_61.Width = panel_55.Width * 100f / 100f;
            dflabel_61.Height = panel_55.Height * 100f / 100f;
            dflabel_61.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var dfsprite_63 = panel_55.AddControl< dfSprite >(  );
            dfsprite_63.IsInteractive = false;
            dfsprite_63.Atlas = atlas_4;
            dfsprite_63.AllowSignalEvents = false;
            dfsprite_63.name = "itemOwnedTick_2";
            dfsprite_63.SpriteName = "icon-tick-small";
            dfsprite_63.RelativePosition = new Vector3( panel_55.Width - dfsprite_63.Width - 13f, panel_55.Height - dfsprite_63.Height - 14f, 0f );
            
            var dfsprite_64 = panel_55.AddControl< dfSprite >(  );
            dfsprite_64.Atlas = atlas_4;
            dfsprite_64.AllowSignalEvents = false;
            dfsprite_64.SpriteName = "nav-arrow-2";
            dfsprite_64.name = "itemSelectLeft_2";
            dfsprite_64.RelativePosition = new Vector3( -24f, ( panel_55.Height - dfsprite_64.Height ) / 2f, 0f );
            
            var dfsprite_66 = panel_55.AddControl< dfSprite >(  );
            dfsprite_66.Atlas = atlas_4;
            dfsprite_66.AllowSignalEvents = false;
            dfsprite_66.SpriteName = "nav-arrow-2";
            dfsprite_66.Flip = dfSpriteFlip.FlipHorizontal;
            dfsprite_66.name = "itemSelectRight_2";
            dfsprite_66.RelativePosition = new Vector3( panel_55.Width - dfsprite_66.Width - -24f, ( panel_55.Height - dfsprite_66.Height ) / 2f, 0f );
            
            var uibutton_68 = panel_55.AddControl< UIButton >(  );
            uibutton_68.Atlas = atlas_4;
            uibutton_68.Font = dfdynamicfont_42;
            uibutton_68.AllowSignalEvents = false;
            uibutton_68.BackgroundSprite = "button-skin-up-small";
            uibutton_68.PressedSprite = "button-skin-down-small";
            uibutton_68.IconSprite = "icon-cross-small";
            uibutton_68.IconOffset = new Vector2( 15f, 14f );
            uibutton_68.name = "itemCancel_2";
            uibutton_68.RelativePosition = new Vector3( panel_55.Width - uibutton_68.Width - -20f, -14f, 0f );
            
            // The close button uses the same small cross skin as the slot cancel buttons and
            // overhangs the window's top-right corner by 6 and 12.
            var uibutton_70 = panel_19.AddControl< UIButton >(  );
            uibutton_70.Atlas = atlas_4;
            uibutton_70.Font = dfdynamicfont_42;
            uibutton_70.AllowSignalEvents = false;
            uibutton_70.BackgroundSprite = "button-skin-up-small";
            uibutton_70.PressedSprite = "button-skin-down-small";
            uibutton_70.IconSprite = "icon-cross-small";
            uibutton_70.IconOffset = new Vector2( 15f, 14f );
            uibutton_70.name = "closeButton";
            // OnClick matches this name to close the popup.
            uibutton_70.RelativePosition = new Vector3( panel_19.Width - uibutton_70.Width - -6f, -12f, 0f );
            
            var panel_72 = panel_19.AddControl< dfPanel >(  );
            panel_72.IsInteractive = false;
            panel_72.Atlas = atlas_4;
            panel_72.AllowSignalEvents = false;
            panel_72.name = "descriptionContainer";
            // Clipping hides any part of the auto-sized label outside this 590 by 34 area, which
            // the ScrollLabel calls rely on for long descriptions.
            panel_72.ClipChildren = true;
            panel_72.Height = 34f;
            panel_72.Width = panel_19.Width - 60f - 60f;
            panel_72.RelativePosition = new Vector3( 60f, 235f, 0f );
            
            var dflabel_74 = panel_72.AddControl< dfLabel >(  );
            dflabel_74.IsInteractive = false;
            dflabel_74.Atlas = atlas_4;
            dflabel_74.Font = dfdynamicfont_42;
            dflabel_74.AllowSignalEvents = false;
            // The label grows with its text instead of wrapping, so a long description can be
            // wider than its clipping container.
            dflabel_74.AutoSize = true;
            dflabel_74.Color = new Color32( 255, 255, 255, 255 );
            dflabel_74.DisabledColor = new Color32( 255, 255, 255, 255 );
            dflabel_74.Outline = false;
            dflabel_74.OutlineSize = 2;
            dflabel_74.OutlineColor = new Color32( 255, 93, 150, 255 );
            dflabel_74.name = "descriptionLabel";
            dflabel_74.RelativePosition = new Vector3( 0f, 0f, 0f );
            
            var dflabel_75 = panel_19.AddControl< dfLabel >(  );
            dflabel_75.IsInteractive = false;
            dflabel_75.Atlas = atlas_4;
            dflabel_75.Font = dfdynamicfont_42;
            dflabel_75.AllowSignalEvents = false;
            dflabel_75.AutoSize = true;
            dflabel_75.Color = new Color32( 255, 246, 110, 255 );
            dflabel_75.DisabledColor = new Color32( 255, 246, 110, 255 );
            dflabel_75.Outline = true;
            dflabel_75.OutlineSize = 2;
            dflabel_75.OutlineColor = new Color32( 255, 93, 150, 255 );
            // This title is a literal string rather than a localization key.
            dflabel_75.Text = "CHOOSE ITEMS";
            dflabel_75.RelativePosition = new Vector3( ( panel_19.Width - dflabel_75.Width ) / 2f, 30f, 0f );
            
            var panel_79 = panel_19.AddControl< dfPanel >(  );
            panel_79.IsInteractive = false;
            panel_79.Atlas = atlas_4;
            panel_79.AllowSignalEvents = false;
            panel_79.name = "priceContainer";
            panel_79.Width = 203f;
            panel_79.Height = 85f;
            panel_79.Pivot = dfPivotPoint.MiddleCenter;
            // The 203 by 85 price area is centred at the bottom of the window: x = (710 - 203) / 2
            // = 253.5, y = 360 - 85 = 275.
            panel_79.RelativePosition = new Vector3( ( panel_19.Width - panel_79.Width ) / 2f, panel_19.Height - panel_79.Height, 0f );
            
            var uibutton_81 = panel_79.AddControl< UIButton >(  );
            uibutton_81.Atlas = atlas_4;
            uibutton_81.Font = dfdynamicfont_42;
            uibutton_81.AllowSignalEvents = false;
            uibutton_81.BackgroundSprite = "button-tag-skin-up-large";
            uibutton_81.PressedSprite = "button-tag-skin-up-large";
            uibutton_81.Pivot = dfPivotPoint.MiddleCenter;
            uibutton_81.name = "purchaseButton";
            uibutton_81.RelativePosition = new Vector3( 0f, 0f, 0f );

            var spriteglintfx_83 = panel_79.AddControl< SpriteGlintFx >(  );
            spriteglintfx_83.IsInteractive = false;
            spriteglintfx_83.Atlas = atlas_4;
            spriteglintfx_83.AllowSignalEvents = false;
            spriteglintfx_83.name = "coinOnlyPriceIcon";
            spriteglintfx_83.SpriteName = "icon-coin-small";
            // The single-currency icon and label pairs sit on one row, while the coin and crystal
            // pairs below are stacked on two rows; choosing which set to show is left to the price
            // display of the base class.
            spriteglintfx_83.RelativePosition = new Vector3( 10f, panel_79.Height - spriteglintfx_83.Height - 22f, 0f );
            
            var spriteglintfx_84 = panel_79.AddControl< SpriteGlintFx >(  );
            spriteglintfx_84.IsInteractive = false;
            spriteglintfx_84.Atlas = atlas_4;
            spriteglintfx_84.AllowSignalEvents = false;
            spriteglintfx_84.name = "crystalOnlyPriceIcon";
            spriteglintfx_84.SpriteName = "icon-crystal-small";
            spriteglintfx_84.RelativePosition = new Vector3( 10f, panel_79.Height - spriteglintfx_84.Height - 22f, 0f );
            
            var spriteglintfx_85 = panel_79.AddControl< SpriteGlintFx >(  );
            spriteglintfx_85.IsInteractive = false;
            spriteglintfx_85.Atlas = atlas_4;
            spriteglintfx_85.AllowSignalEvents = false;
            spriteglintfx_85.name = "coinPriceIcon";
            spriteglintfx_85.SpriteName = "icon-coin-small";
            // The coin row is placed higher and the crystal row at the bottom edge, so both prices
            // can be shown together.
            spriteglintfx_85.RelativePosition = new Vector3( 12f, panel_79.Height - spriteglintfx_85.Height - 44f, 0f );
            
            var spriteglintfx_86 = panel_79.AddControl< SpriteGlintFx >(  );
            spriteglintfx_86.IsInteractive = false;
            spriteglintfx_86.Atlas = atlas_4;
            spriteglintfx_86.AllowSignalEvents = false;
            spriteglintfx_86.name = "crystalPriceIcon";
            spriteglintfx_86.SpriteName = "icon-crystal-small";
            // The crystal icon is flush with the bottom of the price area.
            spriteglintfx_86.RelativePosition = new Vector3( 6f, panel_79.Height - spriteglintfx_86.Height, 0f );
            
            var dflabel_87 = panel_79.AddControl< dfLabel >(  );
            dflabel_87.IsInteractive = false;
            dflabel_87.Atlas = atlas_4;
            dflabel_87.Font = dfdynamicfont_42;
            dflabel_87.AllowSignalEvents = false;
            dflabel_87.AutoSize = true;
            dflabel_87.Color = new Color32( 255, 246, 110, 255 );
            dflabel_87.DisabledColor = new Color32( 255, 246, 110, 255 );
            dflabel_87.Outline = true;
            dflabel_87.OutlineSize = 2;
            dflabel_87.OutlineColor = new Color32( 255, 93, 150, 255 );
            dflabel_87.name = "coinOnlyPriceLabel";
            dflabel_87.RelativePosition = new Vector3( 55f, panel_79.Height - dflabel_87.Height - 24f, 0f );
            
            var dflabel_88 = panel_79.AddControl< dfLabel >(  );
            dflabel_88.IsInteractive = false;
            dflabel_88.Atlas = atlas_4;
            dflabel_88.Font = dfdynamicfont_42;
            dflabel_88.AllowSignalEvents = false;
            dflabel_88.AutoSize = true;
            dflabel_88.Color = new Color32( 255, 246, 110, 255 );
            dflabel_88.DisabledColor = new Color32( 255, 246, 110, 255 );
            dflabel_88.Outline = true;
            dflabel_88.OutlineSize = 2;
            dflabel_88.OutlineColor = new Color32( 255, 93, 150, 255 );
            dflabel_88.name = "crystalOnlyPriceLabel";
            dflabel_88.RelativePosition = new Vector3( 55f, panel_79.Height - dflabel_88.Height - 24f, 0f );
            
            var dflabel_89 = panel_79.AddControl< dfLabel >(  );
            dflabel_89.IsInteractive = false;
            dflabel_89.Atlas = atlas_4;
            dflabel_89.Font = dfdynamicfont_42;
            dflabel_89.AllowSignalEvents = false;
            dflabel_89.AutoSize = true;
            dflabel_89.Color = new Color32( 255, 246, 110, 255 );
            dflabel_89.DisabledColor = new Color32( 255, 246, 110, 255 );
            dflabel_89.Outline = true;
            dflabel_89.OutlineSize = 2;
            dflabel_89.OutlineColor = new Color32( 255, 93, 150, 255 );
            dflabel_89.name = "coinPriceLabel";
            dflabel_89.RelativePosition = new Vector3( 55f, panel_79.Height - dflabel_89.Height - 43f, 0f );
            
            var dflabel_90 = panel_79.AddControl< dfLabel >(  );
            dflabel_90.IsInteractive = false;
            dflabel_90.Atlas = atlas_4;
            dflabel_90.Font = dfdynamicfont_42;
            dflabel_90.AllowSignalEvents = false;
            dflabel_90.AutoSize = true;
            dflabel_90.Color = new Color32( 255, 246, 110, 255 );
            dflabel_90.DisabledColor = new Color32( 255, 246, 110, 255 );
            dflabel_90.Outline = true;
            dflabel_90.OutlineSize = 2;
            dflabel_90.OutlineColor = new Color32( 255, 93, 150, 255 );
            dflabel_90.name = "crystalPriceLabel";
            dflabel_90.RelativePosition = new Vector3( 55f, panel_79.Height - dflabel_90.Height - 9f, 0f );
            
            var dflabel_91 = panel_79.AddControl< dfLabel >(  );
            dflabel_91.IsInteractive = false;
            dflabel_91.Atlas = atlas_4;
            dflabel_91.Font = dfdynamicfont_42;
            dflabel_91.AllowSignalEvents = false;
            dflabel_91.AutoSize = false;
            dflabel_91.Color = new Color32( 255, 246, 110, 255 );
            dflabel_91.DisabledColor = new Color32( 255, 246, 110, 255 );
            dflabel_91.Outline = true;
            dflabel_91.OutlineSize = 2;
            dflabel_91.OutlineColor = new Color32( 255, 93, 150, 255 );
            dflabel_91.name = "soldLabel";
            dflabel_91.Text = Localization.LocalizationManager.Instance.GetString( "SOLD" );
            dflabel_91.AutoHeight = true;
            dflabel_91.TextAlignment = TextAlignment.Center;
            dflabel_91.Width = panel_79.Width - 8f - 47f;
            // 203 - 8 - 47 = 148 wide from x 8, and centred vertically once AutoHeight has set its
            // height.
            dflabel_91.RelativePosition = new Vector3( 8f, ( panel_79.Height - dflabel_91.Height ) / 2f, 0f );
            
                        
            // Root is set only after the whole tree is built, so it always refers to a complete
            // popup.
            Root = control_3;            
        }       
    }
}
