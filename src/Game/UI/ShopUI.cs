/*
 * Runs the in-location shop screen: it builds a full-screen panel of price-tag buttons, one per
 * upgradable item type, places each tag over its item in the scene, and opens upgrade or store
 * popups when a tag or funds button is tapped. Construction builds the controls and then runs
 * Setup, which lays out the tags and schedules first-run hints. Every popup or hint goes through
 * AddChild, so popupCount tracks how many are open, and OnChildClosed uses it to restore the tags
 * and chain the next tutorial hint. Closing animates the tags out and then closes the view with
 * ClosedResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Assets;
using Configs;
using Game.Characters;
using Game.Core;
using UI;
using Events;
using Saves;
using Sounds;
using Game.LocationItems;
using Utils;

namespace Game.UI
{
	/// <summary>
	/// A UI view whose controls are built in code by InitializeControl; all lookups and click
	/// routing go through control names, so those names must match the string tables below.
	/// </summary>
	[UILayout( "shop_ui" )]
	public class ShopUI : UIViewFx
	{
		/// <summary>
		/// Delay passed to DelayedInvocation before the exit hint is tried, and again each time it
		/// is postponed or the timer is reset by a click.
		/// </summary>
		private const float ExitHintDelay = 15;
		/// <summary>
		/// Result passed to Close when the player leaves the shop, so whoever opened the view can
		/// tell a normal exit apart.
		/// </summary>
		public static readonly CloseResult ClosedResult = new CloseResult( "shopClosed" );

		/// <summary>
		/// Maps each item type to the name of its tag button; TryPositionButton indexes it
		/// directly, so a type added to PrioritizedItemTypes without an entry here throws
		/// KeyNotFoundException during layout.
		/// </summary>
		private readonly static Dictionary<ShopItemType, string> ItemTypeToButtonName = new Dictionary<ShopItemType, string>
		{
			{ ShopItemType.CeilingLight, "ceilingLightUpgradeButton" },
			{ ShopItemType.Counter, "counterUpgradeButton" },
			{ ShopItemType.Curtain, "curtainUpgradeButton" },
			{ ShopItemType.Entertainment, "entertainmentUpgradeButton" },
			{ ShopItemType.Food, "foodUpgradeButton" },
			{ ShopItemType.Rug, "rugUpgradeButton" },
			{ ShopItemType.Table, "tableUpgradeButton" },
			{ ShopItemType.TableChair, "tableChairUpgradeButton" },
			{ ShopItemType.TableDecoration, "tableDecorationUpgradeButton" },
			{ ShopItemType.TableLayout, "tableLayoutUpgradeButton" },
			{ ShopItemType.TrashBin, "trashBinUpgradeButton" },
			{ ShopItemType.Wallpaper, "wallpaperUpgradeButton" },
			{ ShopItemType.WallPicture, "wallPictureUpgradeButton" },
			{ ShopItemType.WaiterSkates, "waiterSkatesUpgradeButton" },
		};

		/// <summary>
		/// Reverse of ItemTypeToButtonName, used by OnClick's default branch; a button name missing
		/// here is silently ignored when tapped, so both tables must be kept in step.
		/// </summary>
		private readonly static Dictionary<string, ShopItemType> ButtonNameToItemType = new Dictionary<string, ShopItemType>
		{
			{ "ceilingLightUpgradeButton", ShopItemType.CeilingLight },
			{ "counterUpgradeButton", ShopItemType.Counter },
			{ "curtainUpgradeButton", ShopItemType.Curtain },
			{ "entertainmentUpgradeButton", ShopItemType.Entertainment },
			{ "foodUpgradeButton", ShopItemType.Food },
			{ "rugUpgradeButton", ShopItemType.Rug },
			{ "tableUpgradeButton", ShopItemType.Table },
			{ "tableChairUpgradeButton", ShopItemType.TableChair },
			{ "tableDecorationUpgradeButton", ShopItemType.TableDecoration },
			{ "tableLayoutUpgradeButton", ShopItemType.TableLayout },
			{ "trashBinUpgradeButton", ShopItemType.TrashBin },
			{ "wallpaperUpgradeButton", ShopItemType.Wallpaper },
			{ "wallPictureUpgradeButton", ShopItemType.WallPicture },
			{ "waiterSkatesUpgradeButton", ShopItemType.WaiterSkates },
		};
		
		/// <summary>
		/// Supplies the forced shop hint, the waiter and purchase handling.
		/// </summary>
		private LocationLogic locationLogic;
		/// <summary>
		/// Scene view that owns the item views whose positions and upgrade state drive where tags
		/// are placed.
		/// </summary>
		private LocationView locationView;

		/// <summary>
		/// Tag offset as a fraction of the button's own size, applied after projecting the tag's
		/// world point to the screen; with a 100 by 50 button it becomes (-94, -11), putting the
		/// button mostly left of and slightly above the point.
		/// </summary>
		private static readonly Vector3 ItemButtonOffset = new Vector3( -0.94f, -0.22f );
		/// <summary>
		/// With the same 100 by 50 button the mirrored offset is (-6, -11), so the flipped tag
		/// extends to the right of the point instead.
		/// </summary>
		private static readonly Vector3 MirroredItemButtonOffset = new Vector3( -0.06f, -0.22f ); //ItemButtonOffset.x overlaps with 1-width
		/// <summary>
		/// World-space anchor for the wallpaper tag; it has one candidate, so if that spot is
		/// blocked both the normal and mirrored attempts fail.
		/// </summary>
		private static readonly IList<Vector3> WallpaperShopTagPositions = new List<Vector3>
		{
			{ new Vector3( -180, 50, -215 ) },
		};
		/// <summary>
		/// Three world-space anchors for the entertainment tag; TryPositionButton narrows this to a
		/// single one based on which entertainment slots the profile has filled.
		/// </summary>
		private static readonly IList<Vector3> EntertainmentShopTagPositions = new List<Vector3>
		{
			{ new Vector3( 130, 20, -170 ) },
			{ new Vector3( 0, 20, -190 ) },
			{ new Vector3( -130, 20, -170 ) },
		};

		/// <summary>
		/// Id of the pending exit-hint invocation, or -1 when none is pending; -1 also tells
		/// OnClick not to restart the timer once the hint has been shown.
		/// </summary>
		private int showExitHintInvocationId = -1;
		/// <summary>
		/// Count of tags scaled in during the current layout pass, used to stagger their animations
		/// by 0.04 each.
		/// </summary>
		private int fxCounter;

		/// <summary>
		/// Placement order for tags: earlier types claim their screen spot first, and later tags
		/// must avoid overlapping them, so moving a type up here gives it a better chance of
		/// getting its preferred position.
		/// </summary>
		private static readonly List<ShopItemType> PrioritizedItemTypes = new List<ShopItemType>
		{
			ShopItemType.Counter,
			ShopItemType.Food,
			ShopItemType.TrashBin,
			ShopItemType.WaiterSkates,
			ShopItemType.TableLayout,
			ShopItemType.Rug,
			ShopItemType.Entertainment,
			ShopItemType.CeilingLight,
			ShopItemType.Curtain,
			ShopItemType.WallPicture,
			ShopItemType.Wallpaper,
			ShopItemType.TableDecoration,
			ShopItemType.Table,
			ShopItemType.TableChair,
		};
		/// <summary>
		/// Tags already placed in the current layout pass; each new tag is tested against these for
		/// overlap.
		/// </summary>
		private List<dfControl> positionedButtons = new List<dfControl>( PrioritizedItemTypes.Count );
		/// <summary>
		/// Tracks whether the tag and close buttons are shown; the exit hint is postponed while
		/// they are hidden by an open popup.
		/// </summary>
		private bool areButtonsVisible = true;

		/// <summary>
		/// The three upgrade popups are created lazily on first use and then reused; reopening one
		/// does not go through AddChild again.
		/// </summary>
		private UpgradeEntertainmentPopup upgradeEntertainmentPopup;
		private UpgradeWallpaperPopup upgradeWallpaperPopup;
		private UpgradeItemPopup upgradeItemPopup;
		/// <summary>
		/// Number of open child views, counting hints as well as popups; AddChild adds one and
		/// OnChildClosed subtracts one, and reused popups add one by hand to keep the two sides
		/// balanced.
		/// </summary>
		private int popupCount;
		
		public ShopUI( LocationLogic locationLogic, LocationView locationView )
		{
			this.locationLogic = locationLogic;
			this.locationView = locationView;

			// Controls must exist before Setup, because Setup finds labels and buttons by name and
			// lays them out.
			InitializeControl();
			Setup();
		}

		private void Setup()
		{
			// Items normally hidden in the location are revealed while the shop is open;
			// StartCloseFx hides them again.
			locationView.ShowItemsHiddenInLocation();
			
			SubscribeToFundsChange( Find<dfLabel>( "coinAmountLabel" ), Find<dfLabel>( "crystalAmountLabel" ) );
			// First layout animates the tags in, with staggered delays.
			PositionItemButtons( true );
			MoveControlOnScreen( Find( "fundsContainer" ), MoveDirection.Down );
			MoveControlOnScreen( Find( "closeButton" ), MoveDirection.Down );
			
			// On the very first visit the welcome hint takes priority over any forced hint; the
			// view stays disabled for the one-unit delay so nothing can be tapped before the hint
			// appears.
			if( !UserProfile.Current.GetBool( "isShopOpenedHintShown" ) )
			{
				UserProfile.Current.SetBool( "forceShop_penny_002", true ); // opened shop for the first time triggers next ep intro 
				IsEnabled = false;
				DelayedInvocation.Invoke( () => ShowWelcomeHint(), 1 );
			}
			else if( locationLogic.ForcedShopHint != null && locationLogic.ForcedShopHint.CanShowHint )
			{
				// Same disable-then-delay pattern for the forced hint; ShowForcedShopHint
				// re-enables the view.
				IsEnabled = false;
				DelayedInvocation.Invoke( () => ShowForcedShopHint(), 1 );
			}

			// The exit hint is scheduled only until it has been shown once, since ShowExitHint
			// sets the flag checked here.
			if( !UserProfile.Current.GetBool( "isShopExitHintShown" ) )
			{
				showExitHintInvocationId = DelayedInvocation.Invoke( () => ShowExitHint(), ExitHintDelay );
			}
		}

		/// <summary>
		/// Re-enables the view that Setup disabled and records that the welcome hint was shown.
		/// Because the bubble is added as a child, closing it drops popupCount to zero and lets
		/// OnChildClosed chain the bank hint.
		/// </summary>
		private void ShowWelcomeHint()
		{
			IsEnabled = true;
			
			UserProfile.Current.SetBool( "isShopOpenedHintShown", true );
			AddChild( new HintBubble( "Hello, welcome to the shop!" ) );
		}

		/// <summary>
		/// Shared by Setup's delayed path and by OnChildClosed once no popups remain; it assumes
		/// ForcedShopHint was already checked to be non-null.
		/// </summary>
		private void ShowForcedShopHint()
		{
			IsEnabled = true;
			locationLogic.ForcedShopHint.ShowHintInShop( this );
		}

		/// <summary>
		/// Shows the exit hint only when the tag buttons are visible and no popup or hint is open;
		/// otherwise it reschedules itself, so the hint keeps waiting until the shop is idle.
		/// </summary>
		private void ShowExitHint()
		{
			if( areButtonsVisible && popupCount == 0 )
			{
				showExitHintInvocationId = -1;
				UserProfile.Current.SetBool( "isShopExitHintShown", true );
				AddChild( new HintBubble( "Tap here to exit the shop", Find( "closeButton" ) ) );
			}
			else
			{
				showExitHintInvocationId = DelayedInvocation.Invoke( () => ShowExitHint(), ExitHintDelay );
			}
		}
		
		/// <summary>
		/// Hides or shows every tag button plus the close button together; disabled tags that were
		/// moved off screen are also toggled, which is harmless since they lie outside the view.
		/// </summary>
		private void SetButtonsVisibility( bool isVisible )
		{
			areButtonsVisible = isVisible;

			foreach( var pair in ItemTypeToButtonName )
			{
				Find( pair.Value ).IsVisible = isVisible;
			}
			Find( "closeButton" ).IsVisible = isVisible;
		}
		
		/// <summary>
		/// Routes a click by the source control's name. The entertainment and wallpaper tags get
		/// their own popups; every other tag found in ButtonNameToItemType shares the generic
		/// upgrade popup.
		/// </summary>
		protected override void OnClick( dfControl source )
		{
			switch( source.name )
			{
			case "closeButton":
				StartCloseFx();
				// Disabling right after starting the close animation stops further taps from
				// opening popups while the shop closes.
				IsEnabled = false;
				break;
			case "purchaseCoinsButton":
				// Funds labels stop updating while the store popup is open; OnChildClosed turns
				// updates back on when a StorePopup closes.
				IsFundsChangeSuspended = true;
				AddChild( new StorePopup( "Configs/StoreItems/coin_pack_0" ) );
				break;
			case "purchaseCrystalsButton":
				IsFundsChangeSuspended = true;
				AddChild( new StorePopup( "Configs/StoreItems/crystal_pack_0" ) );
				break;
			case "entertainmentUpgradeButton":
				UpgradeEntertainment();
				break;
			case "wallpaperUpgradeButton":
				UpgradeWallpaper();
				break;
			default:
				// Names not in the table, such as taps on the funds container's other controls,
				// fall through here and do nothing.
				if( ButtonNameToItemType.ContainsKey( source.name ) )
				{
					ShopItemType itemType = ButtonNameToItemType[source.name];
					UpgradeItem( itemType, source );
				}
				break;
			}
			//reset hint timer
			if( showExitHintInvocationId != -1 )
			{
				// Any click restarts the exit-hint countdown, but only while a hint is still
				// pending.
				DelayedInvocation.CancelInvoke( showExitHintInvocationId );
				showExitHintInvocationId = DelayedInvocation.Invoke( () => ShowExitHint(), ExitHintDelay );
			}
		}

		/// <summary>
		/// Reverses Setup's entrance: hides the revealed items, slides funds and close button up,
		/// and scales out only tags that are enabled, since disabled ones already sit off screen.
		/// </summary>
		private void StartCloseFx()
		{
			locationView.HideItemsHiddenInLocation();
			MoveControlOffScreen( Find( "fundsContainer" ), MoveDirection.Up );
			MoveControlOffScreen( Find( "closeButton" ), MoveDirection.Up );

			var itemButtonControls = new List<dfControl>();
			foreach( var pair in ItemTypeToButtonName )
			{
				dfControl itemButton = Find( pair.Value );
				if( itemButton.IsEnabled )
				{
					itemButtonControls.Add( itemButton );
				}
			}

			for( int i = 0; i < itemButtonControls.Count; i++ )
			{
				// Each tag starts 0.04 later than the previous one, so the n-th enabled tag,
				// counting from zero, begins at n times 0.04.
				ScaleOutControl( itemButtonControls[i], delay: i * 0.04f );
			}

			// Close waits for the last tag's animation but never less than one unit; for example,
			// 10 tags with a ScaleDuration of 0.3 give 0.7, so the view closes after 1.
			float lastButtonEndTime = ScaleDuration + itemButtonControls.Count * 0.04f;
			DelayedInvocation.Invoke( () => CloseWithClosedResult(), Mathf.Max( 1, lastButtonEndTime ) );
		}

		private void CloseWithClosedResult()
		{
			Close( ClosedResult );
		}

		/// <summary>
		/// Every child added through here counts as an open popup, hints and store popups included.
		/// </summary>
		public override UIView AddChild( UIView child )
		{
			popupCount++;
			return base.AddChild( child );
		}

		/// <summary>
		/// Balances AddChild's increment, then restores the buttons, resumes funds updates, and,
		/// once nothing is open, shows the next tutorial hint in order: bank, then item tag, then
		/// any forced hint.
		/// </summary>
		protected override void OnChildClosed( UIView child )
		{
			popupCount--;
			// Only a popup that closed with no result brings the tags back.
			if( child is UpgradeItemPopupBase && child.CloseResult == CloseResult.None )
			{
				//show buttons only after first popup is closed
				//multiple UpgradeItemPopups will be opened/closed in a row
				//when user insnta upgrades an item 
				SetButtonsVisibility( true );
			}
			if( child is StorePopup )
			{
				IsFundsChangeSuspended = false;
			}
			if( popupCount == 0 )
			{
				// Each hint is itself a child, so closing the bank hint brings the count back to
				// zero and triggers the item hint on the next pass through here.
				if( !UserProfile.Current.GetBool( "isShopBankHintShown" ) )
				{
					UserProfile.Current.SetBool( "isShopBankHintShown", true );
					AddChild( new HintBubble( "This is your coin & crystal bank. Tap the + to get more coins & crystals", Find( "fundsContainer" ) ) );
				}
				else if( !UserProfile.Current.GetBool( "isShopItemHintShown" ) )
				{
					UserProfile.Current.SetBool( "isShopItemHintShown", true );
					AddChild( new HintBubble( "Tap the tag to see the price and more info about the item", Find( "rugUpgradeButton" ) ) );
				}
				else if( locationLogic.ForcedShopHint != null && locationLogic.ForcedShopHint.CanShowHint )
				{
					ShowForcedShopHint();
				}
			}
		}

		/// <summary>
		/// Opens the entertainment popup with the tags hidden and the empty-slot placeholder turned
		/// off; OnUpgradeUpdated decides whether the placeholder comes back.
		/// </summary>
		private void UpgradeEntertainment()
		{
			SoundManager.Instance.PlayFx( "SoundFx/shop_info_open" );
			SetButtonsVisibility( false );
			locationView.SetEntertainmentPlaceHolderVisibility( false );

			if( upgradeEntertainmentPopup == null )
			{
				upgradeEntertainmentPopup = new UpgradeEntertainmentPopup( locationView );
				upgradeEntertainmentPopup.UpgradeUpdated += OnUpgradeUpdated;
				upgradeEntertainmentPopup.UpgradePurchased += OnUpgradePurchased;
				AddChild( upgradeEntertainmentPopup );
			}
			else
			{
				// A reused popup skips AddChild, so the count is raised here to match the
				// decrement in OnChildClosed when it closes again.
				popupCount++;
			}
			
			upgradeEntertainmentPopup.Open();
		}

		/// <summary>
		/// Same flow as UpgradeEntertainment, but the wallpaper popup's events are not subscribed,
		/// so OnUpgradeUpdated and OnUpgradePurchased are not reached from it.
		/// </summary>
		private void UpgradeWallpaper()
		{
			SoundManager.Instance.PlayFx( "SoundFx/shop_info_open" );
			SetButtonsVisibility( false );

			if( upgradeWallpaperPopup == null )
			{
				upgradeWallpaperPopup = new UpgradeWallpaperPopup( locationView );
				AddChild( upgradeWallpaperPopup );
			}
			else
			{
				popupCount++;
			}
			
			upgradeWallpaperPopup.Open();
		}

		/// <summary>
		/// Opens the shared popup for one item type, then places it so it does not cover the item:
		/// table types near the top, curtain and wall picture near the bottom, everything else
		/// centred.
		/// </summary>
		private void UpgradeItem( ShopItemType itemType, dfControl itemButton )
		{
			SoundManager.Instance.PlayFx( "SoundFx/shop_info_open" );
			SetButtonsVisibility( false );

			if( upgradeItemPopup == null )
			{
				upgradeItemPopup = new UpgradeItemPopup( locationView );
				upgradeItemPopup.UpgradeUpdated += OnUpgradeUpdated;
				upgradeItemPopup.UpgradePurchased += OnUpgradePurchased;
				AddChild( upgradeItemPopup );
			}
			else
			{
				popupCount++;
			}

			// Open runs before the size is read, so the position below uses the popup's size after
			// it has been filled for this item.
			upgradeItemPopup.Open( itemType, GetItemView( itemType ) );
			
			Vector2 screenSize = Root.Size;
			Vector2 upgradeItemPopupSize = upgradeItemPopup.Root.Size;
			
			float popupX = ( screenSize.x - upgradeItemPopupSize.x ) / 2;
			float popupY;
			switch( itemType )
			{
			case ShopItemType.Table:
			case ShopItemType.TableChair:
			case ShopItemType.TableDecoration:
			case ShopItemType.TableLayout:
				// Example with a 768-high screen and a 300-high popup: table types sit at y = 30.
				popupY = upgradeItemPopupSize.y / 10;
				break;
			case ShopItemType.Curtain:
			case ShopItemType.WallPicture:
				// Same sizes: 768 minus 300 minus 30 gives y = 438, leaving a tenth of the popup's
				// height below it.
				popupY = screenSize.y - upgradeItemPopupSize.y - upgradeItemPopupSize.y / 10;
				break;
			default:
				// Same sizes: (768 minus 300) / 2 gives y = 234.
				popupY = ( screenSize.y - upgradeItemPopupSize.y ) / 2;
				break;
			}
			
			upgradeItemPopup.Root.RelativePosition = new Vector2( popupX, popupY );
		}
		
		void OnUpgradePurchased( object sender, EventArgs<ShopItemType, string> args )
		{
			// Passes the purchased item type and its string value on to the location logic.
			locationLogic.OnUpgradePurchased( args.Value1, args.Value2 );
		}

		/// <summary>
		/// Runs after a popup reports an upgrade; it refreshes the placeholder and re-lays out the
		/// tags, because an upgrade can max out an item or change its config and so change or
		/// remove its tag positions.
		/// </summary>
		void OnUpgradeUpdated( object sender, EventArgs args )
		{
			//update entertainment placeholder visibility
			bool isEntertainment_0_Empty = string.IsNullOrEmpty( UserProfile.Current.EntertainmentId_0 );
			bool isEntertainment_1_Empty = string.IsNullOrEmpty( UserProfile.Current.EntertainmentId_1 );
			bool isEntertainment_2_Empty = string.IsNullOrEmpty( UserProfile.Current.EntertainmentId_2 );
			// The placeholder appears only when all three entertainment slots are empty.
			bool isEntertainmentPlaceholderVisible = isEntertainment_0_Empty && isEntertainment_1_Empty && isEntertainment_2_Empty;
			locationView.SetEntertainmentPlaceHolderVisibility( isEntertainmentPlaceholderVisible );
			
			// No animation here, so the tags jump straight to their new spots.
			PositionItemButtons( false );
		}

		/// <summary>
		/// Returns the scene view the upgrade popup shows for a type. Entertainment and wallpaper
		/// return null, but OnClick routes those to their own popups before reaching UpgradeItem.
		/// </summary>
		private IUpgradableItemView GetItemView( ShopItemType itemType )
		{
			switch( itemType )
			{
			case ShopItemType.CeilingLight:
				return locationView.CeilingLight;
			case ShopItemType.Counter:
				return locationView.Counter;
			case ShopItemType.Curtain:
				return locationView.Curtain;
			case ShopItemType.Food:
				return locationView.SpecialFood;
			case ShopItemType.Rug:
				return locationView.Rug;
			case ShopItemType.Table:
				return locationView.TableLayout.TableUpgradeView;
			case ShopItemType.TableChair:
				return locationView.TableLayout.ChairUpgradeView;
			case ShopItemType.TableDecoration:
				return locationView.TableLayout.DecorationUpgradeView;
			case ShopItemType.TableLayout:
				return locationView.TableLayout;
			case ShopItemType.TrashBin:
				return locationView.TrashBin;
			case ShopItemType.WaiterSkates:
				return locationView.Waiter.SkatesUpgradeView;
			case ShopItemType.WallPicture:
				return locationView.WallPicture;
			default:
				return null;
			}
		}

		public override void Dispose()
		{
			// Cancels any pending exit hint so it cannot fire on a disposed view.
			DelayedInvocation.CancelInvoke( showExitHintInvocationId );
			showExitHintInvocationId = -1;
			base.Dispose();
		}

		/// <summary>
		/// Rebuilds the whole tag layout from scratch in priority order: each type tries its
		/// candidate positions facing normally, then mirrored, and if both fail it is only logged.
		/// </summary>
		private void PositionItemButtons( bool isAnimated )
		{
			positionedButtons.Clear();
			fxCounter = 0;
			for( int i = 0; i < PrioritizedItemTypes.Count; i++ )
			{
				ShopItemType itemType = PrioritizedItemTypes[i];
				if( TryPositionButton( itemType, false, isAnimated ) )
				{
					continue;
				}
				if( TryPositionButton( itemType, true, isAnimated ) )
				{
					continue;
				}
				Debug.Log( "Can't position item button: " + itemType );
			}
		}

		/// <summary>
		/// Returns true when the tag is placed or deliberately hidden, and false when every
		/// candidate is off screen horizontally or overlaps an earlier tag. On a false result the
		/// button is left at the last position it tried.
		/// </summary>
		private bool TryPositionButton( ShopItemType itemType, bool mirrorItemButton, bool isAnimated )
		{
			var shopTagPositions = GetShopTagPositions( itemType );
			var itemButton = Find( ItemTypeToButtonName[itemType] );
			var itemButtonWidth = itemButton.Width;
			var itemButtonHeight = itemButton.Height;
			// A null position list means the item has no tag right now, for example because it is
			// maxed out.
			itemButton.IsEnabled = shopTagPositions != null;
			if( shopTagPositions == null )
			{
				// A hidden tag returns true so no mirrored retry is made, and it is not added to
				// positionedButtons, so it never blocks other tags.
				itemButton.RelativePosition = new Vector3( -itemButtonWidth, -itemButtonHeight ); //hide button off screen if there is no room to diplay it
				return true;
			}
			
			// Mirroring is done by flipping the x scale, which is why the mirrored attempt uses
			// its own offset.
			Vector3 itemButtonScale = new Vector3( mirrorItemButton ? -1 : 1, 1, 1 );
			itemButton.transform.localScale = itemButtonScale;
			if( isAnimated && itemButton.IsEnabled )
			{
				// The scale-in starts before any position is tested, so a tag that falls back to
				// the mirrored attempt is animated a second time with the next stagger delay.
				ScaleInControl( itemButton, delay: fxCounter++ * 0.04f );
			}

			int positionIndex = 0;
			// The entertainment tag uses one anchor picked from the filled slots: slot 1 filled
			// takes anchor 1; otherwise slot 2 filled takes anchor 2; all empty takes anchor 1;
			// only slot 0 filled takes anchor 0.
			if( itemType == ShopItemType.Entertainment )
			{
				bool hasEntertainment_0 = !string.IsNullOrEmpty( UserProfile.Current.EntertainmentId_0 );
				bool hasEntertainment_1 = !string.IsNullOrEmpty( UserProfile.Current.EntertainmentId_1 );
				bool hasEntertainment_2 = !string.IsNullOrEmpty( UserProfile.Current.EntertainmentId_2 );
				if( hasEntertainment_1 )//show in center
				{
					shopTagPositions = new List<Vector3> { shopTagPositions[1] };
				}
				else if( hasEntertainment_2 )//show in right
				{
					shopTagPositions = new List<Vector3> { shopTagPositions[2] };
				}
				else if( !hasEntertainment_0 && !hasEntertainment_1 && !hasEntertainment_2 )
				{
					shopTagPositions = new List<Vector3> { shopTagPositions[1] };
				}
				else //show in left
				{
					shopTagPositions = new List<Vector3> { shopTagPositions[0] };
				}
			}
			for( ; positionIndex < shopTagPositions.Count; positionIndex++ )
			{
				Vector3 worldPosition = shopTagPositions[positionIndex];
				// Projects the world anchor with the main camera; the y flip below turns bottom-up
				// screen y into top-down UI y, so with a height of 768 a screen y of 200 becomes
				// 568.
				Vector3 screenPosition = Camera.main.WorldToScreenPoint( worldPosition );
				screenPosition.y = AssetClassificationUtil.ClassifiedScreenHeight - screenPosition.y; //flip screenPos y
				screenPosition.z = 0;
				Vector3 offset = mirrorItemButton ? MirroredItemButtonOffset : ItemButtonOffset;
				offset.x *= itemButtonWidth;
				offset.y *= itemButtonHeight;
				itemButton.RelativePosition = screenPosition + offset;
				bool isPositionFree = true;
				// Only the horizontal edges are checked, so a tag may still extend past the top or
				// bottom of the screen.
				if( itemButton.RelativePosition.x < 0 || AssetClassificationUtil.ClassifiedScreenWidth < itemButton.RelativePosition.x + itemButton.Width )
				{
					isPositionFree = false;
				}
				else
				{
					// Later placements are tested against every tag already placed this pass; the
					// first overlap rejects the candidate.
					for( int i = positionedButtons.Count - 1; i >= 0; i-- )
					{
						dfControl positionedButton = positionedButtons[i];
						if( RectIntersects( itemButton.RelativePosition.x, itemButton.RelativePosition.y, itemButton.Width, itemButton.Height, positionedButton.RelativePosition.x, positionedButton.RelativePosition.y, positionedButton.Width, positionedButton.Height ) )
						{
							isPositionFree = false;
							break;
						}
					}
				}
				if( isPositionFree )
				{
					break;
				}
			}
			// The loop ran out without a break, so no candidate was free.
			if( positionIndex >= shopTagPositions.Count )
			{
				return false;
			}
			positionedButtons.Add( itemButton );
			return true;
		}

		/// <summary>
		/// Axis-aligned overlap test using strict comparisons, so rectangles that only touch still
		/// count as intersecting: x1 = 0, width1 = 10, x2 = 10 gives 10 &lt; 10 false, so the
		/// result is true.
		/// </summary>
		private static bool RectIntersects( float x1, float y1, float width1, float height1, float x2, float y2, float width2, float height2 )
		{
			return !( x1 + width1 < x2 ||
					  y1 + height1 < y2 ||
					  x1 > x2 + width2 ||
					  y1 > y2 + height2
					);
		}

		/// <summary>
		/// Chooses candidate tag positions per type; null means no tag. Table, chair and decoration
		/// read their lists from the table layout's config fetched with false, the other
		/// logic-backed items fetch theirs with true, and entertainment and wallpaper use the fixed
		/// lists above.
		/// </summary>
		private IList<Vector3> GetShopTagPositions( ShopItemType itemType )
		{
			switch( itemType )
			{
			case ShopItemType.CeilingLight:
				return GetShopTagPositions( locationView.CeilingLight.Logic );
			case ShopItemType.Counter:
				return GetShopTagPositions( locationView.Counter.Logic );
			case ShopItemType.Curtain:
				return GetShopTagPositions( locationView.Curtain.Logic );
			case ShopItemType.Entertainment:
				return EntertainmentShopTagPositions;
			case ShopItemType.Food:
				// Special food may be absent from the location, in which case it gets no tag.
				return locationView.SpecialFood == null ? null : GetShopTagPositions( locationView.SpecialFood.Logic );
			case ShopItemType.Rug:
				return GetShopTagPositions( locationView.Rug.Logic );
			case ShopItemType.Table:
				return locationView.TableLayout.TableUpgradeView.Logic.IsMaxedUpgrade ? null : ( ( locationView.TableLayout.Logic.GetUpgradeConfig( false ) as TableLayoutUpgradeConfig ).TableShopTagPositions );
			case ShopItemType.TableChair:
				return locationView.TableLayout.ChairUpgradeView.Logic.IsMaxedUpgrade ? null : ( locationView.TableLayout.Logic.GetUpgradeConfig( false ) as TableLayoutUpgradeConfig ).ChairShopTagPositions;
			case ShopItemType.TableDecoration:
				return locationView.TableLayout.DecorationUpgradeView.Logic.IsMaxedUpgrade ? null : ( locationView.TableLayout.Logic.GetUpgradeConfig( false ) as TableLayoutUpgradeConfig ).DecorationShopTagPositions;
			case ShopItemType.TableLayout:
				return locationView.TableLayout.Logic.IsMaxedUpgrade ? null : locationView.TableLayout.Logic.GetUpgradeConfig( true ).ShopTagPositions;
			case ShopItemType.TrashBin:
				return GetShopTagPositions( locationView.TrashBin.Logic );
			case ShopItemType.WaiterSkates:
				// Waiter skates take their positions from the waiter's view component rather than
				// from an upgrade config.
				return locationLogic.Waiter.SkatesUpgradeLogic.IsMaxedUpgrade ? null : locationLogic.Waiter.GetComponent<WaiterView>().SkateShopTagPositions;
			case ShopItemType.Wallpaper:
				return WallpaperShopTagPositions;
			case ShopItemType.WallPicture:
				return GetShopTagPositions( locationView.WallPicture.Logic );
			default:
				return null;
			}
		}

		/// <summary>
		/// Shared rule for most items: a maxed item has no tag, otherwise the positions come from
		/// its upgrade config.
		/// </summary>
		private IList<Vector3> GetShopTagPositions( IUpgradableItemLogic logic )
		{
			return logic.IsMaxedUpgrade ? null : logic.GetUpgradeConfig( true ).ShopTagPositions;
		}

		#region auto-generated
		
		/// <summary>
		/// Every supported screen classification currently builds the same layout; an unrecognised
		/// value throws rather than leaving Root unset.
		/// </summary>
		protected override void InitializeControl()
		{
			switch( AssetClassificationUtil.Current )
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
				throw new Exception( "Current AssetClassification is not supported:" + AssetClassificationUtil.Current );
			}
		}
		
		/// <summary>
		/// Builds the full-screen root panel and all named child controls, then assigns Root. The
		/// tags all start at the origin, and PositionItemButtons moves them to their real places.
		/// </summary>
		private void __InitializeControl_Universal()
		{
			var shopUI = UIManager.Instance.AddControl<dfPanel>();
			var atlas = ( Resources.Load( "UI/UIAtlas" ) as GameObject ).GetComponent<dfAtlas>();
			//
			// shopUI
			//
			shopUI.Atlas = atlas;
			shopUI.AllowSignalEvents = false;
			shopUI.name = "shopUI";
			// Multiplying by 100 and dividing by 100 makes the panel exactly the classified screen
			// width and height.
			shopUI.Width = AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100;
			shopUI.Height = AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100;
			shopUI.RelativePosition = new Vector3( 0, 0, 0 );
			var font = ( Resources.Load( "UI/WalibiHolland-32" ) as GameObject ).GetComponent<dfFontBase>();
			//
			// ceilingLightUpgradeButton
			//
			var ceilingLightUpgradeButton = shopUI.AddControl<UIButton>();
			ceilingLightUpgradeButton.Atlas = atlas;
			ceilingLightUpgradeButton.Font = font;
			ceilingLightUpgradeButton.AllowSignalEvents = false;
			ceilingLightUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			ceilingLightUpgradeButton.PressedSprite = "button-tag-skin-up";
			ceilingLightUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			ceilingLightUpgradeButton.IconSprite = "icon-coin-crystal-small";
			ceilingLightUpgradeButton.IconOffset = new Vector2( 14, 15 );
			ceilingLightUpgradeButton.name = "ceilingLightUpgradeButton";
			ceilingLightUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// counterUpgradeButton
			//
			var counterUpgradeButton = shopUI.AddControl<UIButton>();
			counterUpgradeButton.Atlas = atlas;
			counterUpgradeButton.Font = font;
			counterUpgradeButton.AllowSignalEvents = false;
			counterUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			counterUpgradeButton.PressedSprite = "button-tag-skin-up";
			counterUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			counterUpgradeButton.IconSprite = "icon-coin-crystal-small";
			counterUpgradeButton.IconOffset = new Vector2( 14, 15 );
			counterUpgradeButton.name = "counterUpgradeButton";
			counterUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// curtainUpgradeButton
			//
			var curtainUpgradeButton = shopUI.AddControl<UIButton>();
			curtainUpgradeButton.Atlas = atlas;
			curtainUpgradeButton.Font = font;
			curtainUpgradeButton.AllowSignalEvents = false;
			curtainUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			curtainUpgradeButton.PressedSprite = "button-tag-skin-up";
			curtainUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			curtainUpgradeButton.IconSprite = "icon-coin-crystal-small";
			curtainUpgradeButton.IconOffset = new Vector2( 14, 15 );
			curtainUpgradeButton.name = "curtainUpgradeButton";
			curtainUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// entertainmentUpgradeButton
			//
			var entertainmentUpgradeButton = shopUI.AddControl<UIButton>();
			entertainmentUpgradeButton.Atlas = atlas;
			entertainmentUpgradeButton.Font = font;
			entertainmentUpgradeButton.AllowSignalEvents = false;
			entertainmentUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			entertainmentUpgradeButton.PressedSprite = "button-tag-skin-up";
			entertainmentUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			entertainmentUpgradeButton.IconSprite = "icon-entertainment";
			entertainmentUpgradeButton.IconOffset = new Vector2( 26, 13 );
			entertainmentUpgradeButton.name = "entertainmentUpgradeButton";
			entertainmentUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// foodUpgradeButton
			//
			var foodUpgradeButton = shopUI.AddControl<UIButton>();
			foodUpgradeButton.Atlas = atlas;
			foodUpgradeButton.Font = font;
			foodUpgradeButton.AllowSignalEvents = false;
			foodUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			foodUpgradeButton.PressedSprite = "button-tag-skin-up";
			foodUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			foodUpgradeButton.IconSprite = "icon-coin-crystal-small";
			foodUpgradeButton.IconOffset = new Vector2( 14, 15 );
			foodUpgradeButton.name = "foodUpgradeButton";
			foodUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// rugUpgradeButton
			//
			var rugUpgradeButton = shopUI.AddControl<UIButton>();
			rugUpgradeButton.Atlas = atlas;
			rugUpgradeButton.Font = font;
			rugUpgradeButton.AllowSignalEvents = false;
			rugUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			rugUpgradeButton.PressedSprite = "button-tag-skin-up";
			rugUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			rugUpgradeButton.IconSprite = "icon-coin-crystal-small";
			rugUpgradeButton.IconOffset = new Vector2( 14, 15 );
			rugUpgradeButton.name = "rugUpgradeButton";
			rugUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// tableUpgradeButton
			//
			var tableUpgradeButton = shopUI.AddControl<UIButton>();
			tableUpgradeButton.Atlas = atlas;
			tableUpgradeButton.Font = font;
			tableUpgradeButton.AllowSignalEvents = false;
			tableUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			tableUpgradeButton.PressedSprite = "button-tag-skin-up";
			tableUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			tableUpgradeButton.IconSprite = "icon-coin-crystal-small";
			tableUpgradeButton.IconOffset = new Vector2( 14, 15 );
			tableUpgradeButton.name = "tableUpgradeButton";
			tableUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// tableChairUpgradeButton
			//
			var tableChairUpgradeButton = shopUI.AddControl<UIButton>();
			tableChairUpgradeButton.Atlas = atlas;
			tableChairUpgradeButton.Font = font;
			tableChairUpgradeButton.AllowSignalEvents = false;
			tableChairUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			tableChairUpgradeButton.PressedSprite = "button-tag-skin-up";
			tableChairUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			tableChairUpgradeButton.IconSprite = "icon-coin-crystal-small";
			tableChairUpgradeButton.IconOffset = new Vector2( 14, 15 );
			tableChairUpgradeButton.name = "tableChairUpgradeButton";
			tableChairUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// tableDecorationUpgradeButton
			//
			var tableDecorationUpgradeButton = shopUI.AddControl<UIButton>();
			tableDecorationUpgradeButton.Atlas = atlas;
			tableDecorationUpgradeButton.Font = font;
			tableDecorationUpgradeButton.AllowSignalEvents = false;
			tableDecorationUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			tableDecorationUpgradeButton.PressedSprite = "button-tag-skin-up";
			tableDecorationUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			tableDecorationUpgradeButton.IconSprite = "icon-coin-crystal-small";
			tableDecorationUpgradeButton.IconOffset = new Vector2( 14, 15 );
			tableDecorationUpgradeButton.name = "tableDecorationUpgradeButton";
			tableDecorationUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// tableLayoutUpgradeButton
			//
			var tableLayoutUpgradeButton = shopUI.AddControl<UIButton>();
			tableLayoutUpgradeButton.Atlas = atlas;
			tableLayoutUpgradeButton.Font = font;
			tableLayoutUpgradeButton.AllowSignalEvents = false;
			tableLayoutUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			tableLayoutUpgradeButton.PressedSprite = "button-tag-skin-up";
			tableLayoutUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			tableLayoutUpgradeButton.IconSprite = "icon-coin-crystal-small";
			tableLayoutUpgradeButton.IconOffset = new Vector2( 14, 15 );
			tableLayoutUpgradeButton.name = "tableLayoutUpgradeButton";
			tableLayoutUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// trashBinUpgradeButton
			//
			var trashBinUpgradeButton = shopUI.AddControl<UIButton>();
			trashBinUpgradeButton.Atlas = atlas;
			trashBinUpgradeButton.Font = font;
			trashBinUpgradeButton.AllowSignalEvents = false;
			trashBinUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			trashBinUpgradeButton.PressedSprite = "button-tag-skin-up";
			trashBinUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			trashBinUpgradeButton.IconSprite = "icon-coin-crystal-small";
			trashBinUpgradeButton.IconOffset = new Vector2( 14, 15 );
			trashBinUpgradeButton.name = "trashBinUpgradeButton";
			trashBinUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// wallpaperUpgradeButton
			//
			var wallpaperUpgradeButton = shopUI.AddControl<UIButton>();
			wallpaperUpgradeButton.Atlas = atlas;
			wallpaperUpgradeButton.Font = font;
			wallpaperUpgradeButton.AllowSignalEvents = false;
			wallpaperUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			wallpaperUpgradeButton.PressedSprite = "button-tag-skin-up";
			wallpaperUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			wallpaperUpgradeButton.IconSprite = "icon-wallpaper";
			wallpaperUpgradeButton.IconOffset = new Vector2( 26, 13 );
			wallpaperUpgradeButton.name = "wallpaperUpgradeButton";
			wallpaperUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// wallPictureUpgradeButton
			//
			var wallPictureUpgradeButton = shopUI.AddControl<UIButton>();
			wallPictureUpgradeButton.Atlas = atlas;
			wallPictureUpgradeButton.Font = font;
			wallPictureUpgradeButton.AllowSignalEvents = false;
			wallPictureUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			wallPictureUpgradeButton.PressedSprite = "button-tag-skin-up";
			wallPictureUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			wallPictureUpgradeButton.IconSprite = "icon-coin-crystal-small";
			wallPictureUpgradeButton.IconOffset = new Vector2( 14, 15 );
			wallPictureUpgradeButton.name = "wallPictureUpgradeButton";
			wallPictureUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// waiterSkatesUpgradeButton
			//
			var waiterSkatesUpgradeButton = shopUI.AddControl<UIButton>();
			waiterSkatesUpgradeButton.Atlas = atlas;
			waiterSkatesUpgradeButton.Font = font;
			waiterSkatesUpgradeButton.AllowSignalEvents = false;
			waiterSkatesUpgradeButton.BackgroundSprite = "button-tag-skin-up";
			waiterSkatesUpgradeButton.PressedSprite = "button-tag-skin-up";
			waiterSkatesUpgradeButton.Pivot = dfPivotPoint.MiddleCenter;
			waiterSkatesUpgradeButton.IconSprite = "icon-coin-crystal-small";
			waiterSkatesUpgradeButton.IconOffset = new Vector2( 14, 15 );
			waiterSkatesUpgradeButton.name = "waiterSkatesUpgradeButton";
			waiterSkatesUpgradeButton.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// closeButton
			//
			var closeButton = shopUI.AddControl<UIButton>();
			closeButton.Atlas = atlas;
			closeButton.Font = font;
			closeButton.AllowSignalEvents = false;
			closeButton.BackgroundSprite = "button-skin-up";
			closeButton.PressedSprite = "button-skin-down";
			closeButton.IconSprite = "icon-continue";
			closeButton.IconOffset = new Vector2( 17, 18 );
			closeButton.name = "closeButton";
			// Pins the close button to the top-right corner with a 10-pixel margin, using its
			// default width.
			closeButton.RelativePosition = new Vector3( shopUI.Width - closeButton.Width - 10, 10, 0 );
			//
			// fundsContainer
			//
			var fundsContainer = shopUI.AddControl<dfPanel>();
			fundsContainer.IsInteractive = false;
			fundsContainer.Atlas = atlas;
			fundsContainer.AllowSignalEvents = false;
			fundsContainer.name = "fundsContainer";
			// Fixed-size panel that groups the coin row at y 0 and the crystal row at y 65;
			// MoveControlOnScreen and MoveControlOffScreen slide it as one unit.
			fundsContainer.Width = 220;
			fundsContainer.Height = 130;
			fundsContainer.RelativePosition = new Vector3( 15, 10, 0 );
			//
			// purchaseCoinsButton(Panel)
			//
			var purchaseCoinsButtonPanel = fundsContainer.AddControl<dfSlicedSprite>();
			purchaseCoinsButtonPanel.Atlas = atlas;
			purchaseCoinsButtonPanel.AllowSignalEvents = false;
			purchaseCoinsButtonPanel.SpriteName = "button-oval-skin-up-small";
			// The backing sprite has the same name as the plus button added later, so OnClick's
			// name match covers a click from either control.
			purchaseCoinsButtonPanel.name = "purchaseCoinsButton";
			purchaseCoinsButtonPanel.Width = 220;
			purchaseCoinsButtonPanel.RelativePosition = new Vector3( 0, 0, 0 );
			//
			// purchaseCrystalsButton(Panel)
			//
			var purchaseCrystalsButtonPanel = fundsContainer.AddControl<dfSlicedSprite>();
			purchaseCrystalsButtonPanel.Atlas = atlas;
			purchaseCrystalsButtonPanel.AllowSignalEvents = false;
			purchaseCrystalsButtonPanel.SpriteName = "button-oval-skin-up-small";
			purchaseCrystalsButtonPanel.name = "purchaseCrystalsButton";
			purchaseCrystalsButtonPanel.Width = 220;
			purchaseCrystalsButtonPanel.RelativePosition = new Vector3( 0, 65, 0 );
			//
			// coinGlintIcon
			//
			var coinGlintIcon = fundsContainer.AddControl<SpriteGlintFx>();
			coinGlintIcon.IsInteractive = false;
			coinGlintIcon.Atlas = atlas;
			coinGlintIcon.AllowSignalEvents = false;
			coinGlintIcon.SpriteName = "icon-coin";
			coinGlintIcon.RelativePosition = new Vector3( -2, 3, 0 );
			//
			// crystalGlintIcon
			//
			var crystalGlintIcon = fundsContainer.AddControl<SpriteGlintFx>();
			crystalGlintIcon.IsInteractive = false;
			crystalGlintIcon.Atlas = atlas;
			crystalGlintIcon.AllowSignalEvents = false;
			crystalGlintIcon.SpriteName = "icon-crystal";
			crystalGlintIcon.RelativePosition = new Vector3( -4, 68, 0 );
			//
			// coinAmountLabel
			//
			var coinAmountLabel = fundsContainer.AddControl<dfLabel>();
			coinAmountLabel.IsInteractive = false;
			coinAmountLabel.Atlas = atlas;
			coinAmountLabel.Font = font;
			coinAmountLabel.AllowSignalEvents = false;
			coinAmountLabel.AutoSize = true;
			coinAmountLabel.Color = new Color32( 255, 246, 110, 255 );
			coinAmountLabel.DisabledColor = new Color32( 255, 246, 110, 255 );
			coinAmountLabel.Outline = true;
			coinAmountLabel.OutlineSize = 2;
			coinAmountLabel.OutlineColor = new Color32( 255, 93, 150, 255 );
			coinAmountLabel.name = "coinAmountLabel";
			coinAmountLabel.RelativePosition = new Vector3( 50, 20, 0 );
			//
			// crystalAmountLabel
			//
			var crystalAmountLabel = fundsContainer.AddControl<dfLabel>();
			crystalAmountLabel.IsInteractive = false;
			crystalAmountLabel.Atlas = atlas;
			crystalAmountLabel.Font = font;
			crystalAmountLabel.AllowSignalEvents = false;
			crystalAmountLabel.AutoSize = true;
			crystalAmountLabel.Color = new Color32( 255, 246, 110, 255 );
			crystalAmountLabel.DisabledColor = new Color32( 255, 246, 110, 255 );
			crystalAmountLabel.Outline = true;
			crystalAmountLabel.OutlineSize = 2;
			crystalAmountLabel.OutlineColor = new Color32( 255, 93, 150, 255 );
			crystalAmountLabel.name = "crystalAmountLabel";
			crystalAmountLabel.RelativePosition = new Vector3( 50, 85, 0 );
			//
			// purchaseCoinsButton
			//
			var purchaseCoinsButton = fundsContainer.AddControl<UIButton>();
			purchaseCoinsButton.Atlas = atlas;
			purchaseCoinsButton.Font = font;
			purchaseCoinsButton.AllowSignalEvents = false;
			purchaseCoinsButton.BackgroundSprite = "button-skin-up-small";
			purchaseCoinsButton.PressedSprite = "button-skin-down-small";
			purchaseCoinsButton.IconSprite = "icon-plus-small";
			purchaseCoinsButton.IconOffset = new Vector2( 14, 14 );
			purchaseCoinsButton.name = "purchaseCoinsButton";
			// Plus button at the right end of the 220-wide coin row, matching the
			// purchaseCoinsButton case in OnClick.
			purchaseCoinsButton.RelativePosition = new Vector3( 158, 0, 0 );
			//
			// purchaseCrystalsButton
			//
			var purchaseCrystalsButton = fundsContainer.AddControl<UIButton>();
			purchaseCrystalsButton.Atlas = atlas;
			purchaseCrystalsButton.Font = font;
			purchaseCrystalsButton.AllowSignalEvents = false;
			purchaseCrystalsButton.BackgroundSprite = "button-skin-up-small";
			purchaseCrystalsButton.PressedSprite = "button-skin-down-small";
			purchaseCrystalsButton.IconSprite = "icon-plus-small";
			purchaseCrystalsButton.IconOffset = new Vector2( 14, 14 );
			purchaseCrystalsButton.name = "purchaseCrystalsButton";
			// Plus button for the crystal row, placed 65 lower to line up with its backing sprite.
			purchaseCrystalsButton.RelativePosition = new Vector3( 158, 65, 0 );
			// Assigned last so that Root refers to the fully built panel that Setup and
			// UpgradeItem read from.
			Root = shopUI;
		}
		
	#endregion
		
	}
}
