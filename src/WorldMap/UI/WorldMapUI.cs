/*
 * Builds the world map's main menu in code and turns user input into events for its owner. The
 * constructor first builds every control under one container that becomes Root, then Setup looks
 * controls up by name, so that order must hold. Clicks are routed by control name in OnClick, and
 * a flick gesture on the root maps horizontal swipes to navigation. The gesture and unmatched
 * clicks act only while IsPlayButtonActive holds. Profile state drives the dress-up button, the
 * sound and gaming icons and the reward popups.
 */
using UI;
using System;
using UnityEngine;
using Assets;
using Configs;
using Utils;
using Saves;
using App;
using Sounds;


namespace WorldMap.UI
{
	[global::UI.UILayout("world_map_ui")]
	public class WorldMapUI : UIViewFx
	{
		/// <summary>
		/// Filled by Setup through Find; the layout builder uses a local of the same name.
		/// </summary>
		private UIRadialMenu settingsMenu;
		private dfFlickGesture navGesture;
		/// <summary>
		/// Delayed-invocation id of the pending dress-up reveal, or -1 when none is scheduled;
		/// Dispose cancels it.
		/// </summary>
		private int showDressUpUnlockedInvocationId = -1;

		public WorldMapUI() : base()
		{
			InitializeControl();
			Setup();
		}

		public event EventHandler PlayPressed;

		public event EventHandler DressUpPressed;

		public event EventHandler NavLeftPressed;
		
		public event EventHandler NavRightPressed;

		public event EventHandler OtherPressed;
		
		public event EventHandler<Events.EventArgs<string>> CalendarDaySelected;
		
		protected override void InitializeControl()
		{
			// Every supported screen class uses the same layout. Any other value throws, so a new
			// class must be added here.
			switch (AssetClassificationUtil.Current) {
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

		private void __InitializeControl_Universal() {
			// The container must be sized first, because the controls below are positioned from
			// its Width and Height.
			dfPanel mainContainer = UIManager.Instance.AddControl<dfPanel>();
			dfAtlas atlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
			mainContainer.Atlas = atlas;
			mainContainer.AllowSignalEvents = false;
			mainContainer.name = "mainContainer";
			// Multiplying by 100 and dividing by 100 leaves the value unchanged, giving a
			// full-screen container.
			mainContainer.Width = AssetClassificationUtil.ClassifiedScreenWidth * 100f / 100f;
			mainContainer.Height = AssetClassificationUtil.ClassifiedScreenHeight * 100f / 100f;
			mainContainer.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			dfSprite navArrowLeft = mainContainer.AddControl<dfSprite>();
			navArrowLeft.Atlas = atlas;
			navArrowLeft.AllowSignalEvents = false;
			navArrowLeft.SpriteName = "nav-arrow-1";
			navArrowLeft.name = "navArrowLeft";
			// Placed 20 units from the left edge and centred vertically: with a 768-high container
			// and a 100-high arrow, y is (768 - 100) / 2 = 334.
			navArrowLeft.RelativePosition = new UnityEngine.Vector3(20f, (mainContainer.Height - navArrowLeft.Height) / 2f, 0f);

			dfSprite navArrowRight = mainContainer.AddControl<dfSprite>();
			navArrowRight.Atlas = atlas;
			navArrowRight.AllowSignalEvents = false;
			navArrowRight.SpriteName = "nav-arrow-1";
			navArrowRight.Flip = dfSpriteFlip.FlipHorizontal;
			navArrowRight.name = "navArrowRight";
			// Mirrors the left arrow, using the same sprite flipped horizontally, 20 units from
			// the right edge.
			navArrowRight.RelativePosition = new UnityEngine.Vector3(mainContainer.Width - navArrowRight.Width - 20f, (mainContainer.Height - navArrowRight.Height) / 2f, 0f);
				
			dfTextureSprite logo = mainContainer.AddControl<dfTextureSprite>();
			logo.IsInteractive = false;
			logo.AllowSignalEvents = false;
			logo.Texture = (Texture) Resources.Load("UI/PDLogoLarge");
			logo.name = "logo";
			logo.RelativePosition = new UnityEngine.Vector3((mainContainer.Width - logo.Width) / 2f, 20f, 0f);
				
			UIButton playButton = mainContainer.AddControl<UIButton>();
			playButton.Atlas = atlas;
			dfFontBase font;
			// One font is loaded and shared by every button.
			font = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
			playButton.Font = font;
			playButton.AllowSignalEvents = false;
			playButton.BackgroundSprite = "button-skin-up-xlarge";
			playButton.PressedSprite = "button-skin-down-xlarge";
			playButton.IconSprite = "icon-play-xlarge";
			playButton.IconOffset = new UnityEngine.Vector2(24f, 20f);
			playButton.name = "playButton";
			playButton.ClickSound = "SoundFx/play_button";
			// Centred horizontally and 20 units above the bottom edge; the dress-up button takes
			// the bottom-right corner and the settings button the bottom-left.
			playButton.RelativePosition = new UnityEngine.Vector3((mainContainer.Width - playButton.Width) / 2f, mainContainer.Height - playButton.Height - 20f, 0f);
				
			UIButton dressUpButton = mainContainer.AddControl<UIButton>();
			dressUpButton.Atlas = atlas;
			dressUpButton.Font = font;
			dressUpButton.AllowSignalEvents = false;
			dressUpButton.BackgroundSprite = "button-skin-up-large";
			dressUpButton.PressedSprite = "button-skin-down-large";
			dressUpButton.IconSprite = "icon-dress-up-large";
			dressUpButton.IconOffset = new UnityEngine.Vector2(17f, 22f);
			dressUpButton.name = "dressUpButton";
			dressUpButton.RelativePosition = new UnityEngine.Vector3(mainContainer.Width - dressUpButton.Width - 20f, mainContainer.Height - dressUpButton.Height - 20f, 0f);
				
			// Full-size overlay. Setup hides it, ToggleSettings changes its visibility, and a
			// click on it reaches CloseSettings.
			dfSlicedSprite settingsOverlay = mainContainer.AddControl<dfSlicedSprite>();
			settingsOverlay.Atlas = atlas;
			settingsOverlay.AllowSignalEvents = false;
			settingsOverlay.SpriteName = "background-3";
			settingsOverlay.name = "settingsOverlay";
			settingsOverlay.Width = mainContainer.Width * 100f / 100f;
			settingsOverlay.Height = mainContainer.Height * 100f / 100f;
			settingsOverlay.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			// This local, not the field, holds the menu while it is built. The buttons below are
			// its children and all start at its origin.
			UIRadialMenu settingsMenu = mainContainer.AddControl<UIRadialMenu>();
			settingsMenu.AllowSignalEvents = false;
			settingsMenu.name = "settingsMenu";
			settingsMenu.Radius = 300f;
			settingsMenu.RelativePosition = new UnityEngine.Vector3(70f, mainContainer.Height - settingsMenu.Height - 70f, 0f);
				
			UIButton helpButton = settingsMenu.AddControl<UIButton>();
			helpButton.Atlas = atlas;
			helpButton.Font = font;
			helpButton.AllowSignalEvents = false;
			helpButton.BackgroundSprite = "button-skin-up";
			helpButton.PressedSprite = "button-skin-down";
			helpButton.IconSprite = "icon-question";
			helpButton.IconOffset = new UnityEngine.Vector2(22f, 13f);
			helpButton.name = "helpButton";
			helpButton.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			UIButton resetButton = settingsMenu.AddControl<UIButton>();
			resetButton.Atlas = atlas;
			resetButton.Font = font;
			resetButton.AllowSignalEvents = false;
			resetButton.BackgroundSprite = "button-skin-up";
			resetButton.PressedSprite = "button-skin-down";
			resetButton.IconSprite = "icon-restore";
			resetButton.IconOffset = new UnityEngine.Vector2(16f, 13f);
			// Named restoreButton, so its clicks open RestorePurchasesPopup in OnClick.
			resetButton.name = "restoreButton";
			resetButton.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			UIButton soundButton = settingsMenu.AddControl<UIButton>();
			soundButton.Atlas = atlas;
			soundButton.Font = font;
			soundButton.AllowSignalEvents = false;
			soundButton.BackgroundSprite = "button-skin-up";
			soundButton.PressedSprite = "button-skin-down";
			soundButton.IconSprite = "icon-sound";
			soundButton.IconOffset = new UnityEngine.Vector2(13f, 18f);
			soundButton.name = "soundButton";
			soundButton.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			UIButton googlePlayGameButton = settingsMenu.AddControl<UIButton>();
			googlePlayGameButton.Atlas = atlas;
			googlePlayGameButton.Font = font;
			googlePlayGameButton.AllowSignalEvents = false;
			googlePlayGameButton.BackgroundSprite = "button-skin-up";
			googlePlayGameButton.PressedSprite = "button-skin-down";
			googlePlayGameButton.IconSprite = "icon-googleplaygames";
			googlePlayGameButton.IconOffset = new UnityEngine.Vector2(5f, 4f);
			googlePlayGameButton.name = "googlePlayGameButton";
			googlePlayGameButton.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			UIButton appleGameCenterButton = settingsMenu.AddControl<UIButton>();
			appleGameCenterButton.Atlas = atlas;
			appleGameCenterButton.Font = font;
			appleGameCenterButton.AllowSignalEvents = false;
			appleGameCenterButton.BackgroundSprite = "button-skin-up";
			appleGameCenterButton.PressedSprite = "button-skin-down";
			appleGameCenterButton.IconSprite = "icon-applegamecenter";
			appleGameCenterButton.IconOffset = new UnityEngine.Vector2(5f, 4f);
			appleGameCenterButton.name = "appleGameCenterButton";
			appleGameCenterButton.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			UIButton infoButton = settingsMenu.AddControl<UIButton>();
			infoButton.Atlas = atlas;
			infoButton.Font = font;
			infoButton.AllowSignalEvents = false;
			infoButton.BackgroundSprite = "button-skin-up";
			infoButton.PressedSprite = "button-skin-down";
			infoButton.IconSprite = "icon-info";
			infoButton.IconOffset = new UnityEngine.Vector2(26f, 13f);
			infoButton.name = "infoButton";
			infoButton.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			UIButton facebookButton = settingsMenu.AddControl<UIButton>();
			facebookButton.Atlas = atlas;
			facebookButton.Font = font;
			facebookButton.AllowSignalEvents = false;
			facebookButton.BackgroundSprite = "button-skin-up";
			facebookButton.PressedSprite = "button-skin-down";
			facebookButton.IconSprite = "icon-facebook";
			facebookButton.IconOffset = new UnityEngine.Vector2(5f, 4f);
			facebookButton.name = "facebookButton";
			facebookButton.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			UIButton twitterButton = settingsMenu.AddControl<UIButton>();
			twitterButton.Atlas = atlas;
			twitterButton.Font = font;
			twitterButton.AllowSignalEvents = false;
			twitterButton.BackgroundSprite = "button-skin-up";
			twitterButton.PressedSprite = "button-skin-down";
			twitterButton.IconSprite = "icon-twitter";
			twitterButton.IconOffset = new UnityEngine.Vector2(5f, 4f);
			twitterButton.name = "twitterButton";
			twitterButton.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
				
			UIButton settingsButton = mainContainer.AddControl<UIButton>();
			settingsButton.Atlas = atlas;
			settingsButton.Font = font;
			settingsButton.AllowSignalEvents = false;
			settingsButton.BackgroundSprite = "button-skin-up-large";
			settingsButton.PressedSprite = "button-skin-down-large";
			settingsButton.IconSprite = "icon-settings-large";
			settingsButton.IconOffset = new UnityEngine.Vector2(17f, 18f);
			settingsButton.name = "settingsButton";
			settingsButton.RelativePosition = new UnityEngine.Vector3(20f, mainContainer.Height - settingsButton.Height - 20f, 0f);
			// Root must be set before Setup runs, since Setup's lookups and the gesture rely on
			// it.
			this.Root = mainContainer;
		}
		
		private void Setup()
		{
			settingsMenu = Find<UIRadialMenu>("settingsMenu");
			Find("settingsOverlay").IsVisible = false;
			// The reveal runs only once. The profile flag is set immediately, and the button is
			// hidden, then shown with effects a second later by ShowDressUpUnlocked.
			if (UserProfile.Current.IsDressUpUnlocked && !UserProfile.Current.GetBool("isDressUpUnlockedShown")) {
				UserProfile.Current.SetBool("isDressUpUnlockedShown", true);
				Find("dressUpButton").IsVisible = false;
				showDressUpUnlockedInvocationId = DelayedInvocation.Invoke(ShowDressUpUnlocked, 1.0f);
			} else {
				Find("dressUpButton").IsVisible = UserProfile.Current.IsDressUpUnlocked;
			}
			UpdateSoundButton();
			
			// The flick gesture is added to the root's game object and removed again in Dispose.
			// Root.AllowSignalEvents is turned back on here after the builder turned it off.
			navGesture = Root.gameObject.AddComponent<dfFlickGesture>();
			Root.AllowSignalEvents = true;
			navGesture.Timeout = 1f;
			navGesture.FlickGesture += OnNavGesture;
			
			// The Apple Game Center button is marked excluded in the menu, and only the Google
			// Play button's icon is kept in step with the profile.
			settingsMenu.SetChildExcluded("appleGameCenterButton", true);
			UpdateGamingServiceButton();
		}

		private void ShowDressUpUnlocked() {
			dfControl dressUpButton = Find("dressUpButton");
			SoundManager.Instance.PlayFx("SoundFx/dress_up_button_appears_main_menu", false);
			dressUpButton.IsVisible = true;
			// The star-burst particle count comes from the app quality options.
			CreateStarBurst(dressUpButton, dfPivotPoint.MiddleCenter, App.AppQualityOptions.XLargeStarBurstParticleCount);
			AddChild(new HintBubble("Tap here to visit your dress-up room", dressUpButton));
		}

		public void RequestInterstitial() {
			// The app-update reward takes precedence over the daily item, so at most one reward
			// popup is added per call.
			if (Interstitials.InterstitialManager.Instance.CheckAppUpdateReward()) {
				AddChild(new RewardPopup("Configs/Rewards/app_update"));
			} else if (Interstitials.InterstitialManager.Instance.CheckDailyItem()) {
				GiveDailyItem();
			}
		}
		public void GiveDailyItem() {
			// Walks the reward list from the profile's saved index until it finds a reward it can
			// give. The index wraps to 0 only once it passes MaxRewardConfigIndex, so the maximum
			// itself is used. For example, with a maximum of 9 and a saved 10, index 0 is used and
			// 1 is saved.
			while (true) {
				if (UserProfile.Current.RewardItemIndex > RewardUtil.MaxRewardConfigIndex) {
					UserProfile.Current.RewardItemIndex = 0;
				}
				int rewardIndex = UserProfile.Current.RewardItemIndex;
				// The index is advanced before the checks, so a skipped reward is not offered
				// again until the list wraps.
				UserProfile.Current.RewardItemIndex++;
				string configId = RewardUtil.GetNextRewardConfigId(rewardIndex);
				Configs.RewardConfig config = ConfigFactory.Instance.GetConfig<Configs.RewardConfig>(configId);
				if (config.Type == RewardType.AvatarBody ||
				    config.Type == RewardType.AvatarFootwear ||
				    config.Type == RewardType.AvatarHeadAccessory ||
				    config.Type == RewardType.AvatarHeadwear ||
				    config.Type == RewardType.AvatarNeckwear) {
					// Avatar-prop rewards are skipped while dress-up is locked or when the player
					// already owns the prop matching their gender.
					if (!UserProfile.Current.IsDressUpUnlocked ||
					    ((UserProfile.Current.IsMale && UserProfile.Current.HasItem(config.MaleAvatarPropId)) ||
					 	(!UserProfile.Current.IsMale && UserProfile.Current.HasItem(config.FemaleAvatarPropId)))) {
						continue;
					}
				}
				AddChild(new RewardPopup(configId));
				break;
			}
		}

		public void ShowCalendar() {
			AddChild(new CalendarPopup(true, false));
		}
		
		public void ShowMessagePopup(string message) {
			AddChild(new UIMessagePopup(message, UIMessagePopup.MessageButtons.OK));
		}

		private bool IsPlayButtonActive {
			get {
				// False while the view is disabled, a popup child is open, or the settings menu is
				// open or animating.
				return IsEnabled && !HasPopupChildren && !settingsMenu.IsOpen && !settingsMenu.IsAnimating;
			}
		}
		private bool HasPopupChildren {
			get {
				// Scans only the direct children for a UIPopupBase.
				for (int i = 0; i < this.ChildCount; i++) {
					if (GetChildAt(i) is UIPopupBase) {
						return true;
					}
				}
				return false;
			}
		}

		private void OnNavGesture(dfFlickGesture gesture) {
			if (IsPlayButtonActive) {
				Vector2 diff = gesture.CurrentPosition - gesture.StartPosition;
				// Only mostly horizontal flicks count. From (100, 200) to (300, 230) the
				// difference is (200, 30); 200 > 30 and x is positive, so NavLeftPressed fires.
				// Equal or mostly vertical movement does nothing.
				if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y)) {
					if (diff.x > 0) {
						NavLeftPressed(this, EventArgs.Empty);
					} else {
						NavRightPressed(this, EventArgs.Empty);
					}
				}
			}
		}
		
		protected override void OnChildClosed(UIView child)
		{
			// A reward popup closed after claiming an avatar prop sends the user to dress-up. A
			// calendar popup closed on a day passes that day's id on.
			if (child.CloseResult == RewardPopup.AvatarPropClaimedResult) {
				DressUpPressed(this, EventArgs.Empty);
			} else if (child.CloseResult == CalendarPopup.DaySelectedResult) {
				CalendarDaySelected(this, new Events.EventArgs<string>((child as CalendarPopup).SelectedDayId));
			}
		}
		
		private void OnResetGamePopupClosed(CloseResult result) {
			// Only OK resets the profile, and the follow-up message is shown with no buttons.
			if (result == UIMessagePopup.OkResult) {
				UserProfile.Current.SetDefaults();
				AddChild(new UIMessagePopup("Progress has been reset, please restart game.", UIMessagePopup.MessageButtons.None));
			}
		}
		
		protected override void OnClick(dfControl source)
		{
			// Controls are told apart by name. The play button fires without the
			// IsPlayButtonActive check, while a click matching no name becomes OtherPressed only
			// when that check passes.
			if (source.name == "playButton") {
				PlayPressed(this, EventArgs.Empty);
			} else if (source.name == "navArrowLeft") {
				SoundManager.Instance.PlayFx("SoundFx/button_tap", false);
				NavLeftPressed(this, EventArgs.Empty);
			} else if (source.name == "navArrowRight") {
				SoundManager.Instance.PlayFx("SoundFx/button_tap", false);
				NavRightPressed(this, EventArgs.Empty);
			} else if (source.name == "settingsButton") {
				ToggleSettings();
			} else if (source.name == "dressUpButton") {
				DressUpPressed(this, EventArgs.Empty);
			} else if (source.name == "soundButton") {
				// The sound icon is refreshed right after the toggle so it matches the new profile
				// value.
				ToggleSound();
				UpdateSoundButton();
			} else if (source.name == "facebookButton") {
				OpenFacebookAppLink();
			} else if (source.name == "twitterButton") {
				OpenTwitterAppLink();
			} else if (source.name == "settingsOverlay") {
				CloseSettings();
			} else if (source.name == "resetButton") {
				UIView child = AddChild(new UIMessagePopup("Do you really want to reset the game? All progress will be lost.", UIMessagePopup.MessageButtons.OKCancel));
				child.SetCloseCallback(OnResetGamePopupClosed);
			} else if (source.name == "helpButton") {
				AddChild(new HelpPopup());
			} else if (source.name == "infoButton") {
				AddChild(new CreditsPopup());
			} else if (source.name == "appleGameCenterButton" || 
			           source.name == "googlePlayGameButton") {
				ToggleGamingService();
				UpdateGamingServiceButton();
			} else if (source.name == "restoreButton") {
				AddChild(new RestorePurchasesPopup());
			} else if (IsPlayButtonActive) {
				OtherPressed(this, EventArgs.Empty);
			}
		}
		
		private void UpdateGamingServiceButton() {
			string spriteName = UserProfile.Current.IsGamingServiceDisabled ? "icon-googleplaygames-off" : "icon-googleplaygames";
			this.Find<UIButton>("googlePlayGameButton").IconSprite = spriteName;
		}
		private void CloseSettings() {
			// Ignored while the menu is closed or still animating, so a click on the overlay
			// cannot start a second toggle mid-animation.
			if (settingsMenu.IsOpen && !settingsMenu.IsAnimating) {
				ToggleSettings();
			}
		}
		private void ToggleSettings() {
			settingsMenu.Toggle();
			Find("settingsOverlay").IsVisible = !settingsMenu.IsOpen;
		}
		private void ToggleSound() {
			// The mute state is stored in the profile and copied to the sound manager, so both
			// agree.
			UserProfile.Current.IsSoundMuted = !UserProfile.Current.IsSoundMuted;
			SoundManager.Instance.IsMuted = UserProfile.Current.IsSoundMuted;
		}
		private void UpdateSoundButton() {
			string spriteName = UserProfile.Current.IsSoundMuted ? "icon-sound-off" : "icon-sound";
			this.Find<UIButton>("soundButton").IconSprite = spriteName;
		}
		private void ToggleGamingService() {
			UserProfile.Current.IsGamingServiceDisabled = !UserProfile.Current.IsGamingServiceDisabled;
			// The service is enabled exactly when the profile's disabled flag is false.
			Services.Gaming.GamingService.Instance.IsEnabled = !UserProfile.Current.IsGamingServiceDisabled;
		}
		private void OpenFacebookAppLink() {
			// A stat is recorded before the link is opened, and the Twitter method follows the
			// same pattern.
			StatUtil.FacebookAppPageOpened();
			UrlUtil.OpenFacebookAppLink();
		}
		private void OpenTwitterAppLink() {
			StatUtil.TwitterAppPageOpened();
			UrlUtil.OpenTwitterAppLink();
		}

		#region IDisposable implementation
		public override void Dispose ()
		{
			// Unhooks and destroys the gesture added in Setup and cancels any pending dress-up
			// reveal, so the delayed call cannot run against a disposed view.
			navGesture.FlickGesture -= OnNavGesture;
			UnityEngine.Object.Destroy(navGesture);
			if (showDressUpUnlockedInvocationId != -1) {
				DelayedInvocation.CancelInvoke(showDressUpUnlockedInvocationId);
			}
			base.Dispose ();
		}
		#endregion
	}
}
