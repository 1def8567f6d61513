/*
 * Builds and drives the in-game heads-up layer for a location day: a challenge meter, three
 * booster button slots, a pause overlay with a radial menu, and pooled tick marks drawn over
 * location places. The constructor builds the whole control tree through InitializeControl, which
 * picks a layout by asset classification and assigns Root, and only then looks controls up. Every
 * later method finds its controls by the names given during layout, so those names tie the layout
 * code to the click handlers and updaters. StartPlaying reveals the pause button, fills the
 * booster slots and binds the challenge. Clicks are routed by the LocationLogic game state, and
 * closed child popups are dispatched by their CloseResult to scene loads or further popups.
 */
using System;
using System.Collections.Generic;
using Configs;
using Game.Boosters;
using Game.Core;
using Game.LocationItems;
using Saves;
using Scenes;
using UI;
using UnityEngine;
using Localization;
using Holoville.HOTween;
using Game.Challenges;
using Holoville.HOTween.Core;

namespace Game.UI
{
    [UILayout("game_ui")]
    public class GameUI : UIViewFx
    {
        /// <summary>
        /// Kept so ShowDayStartPopup can dispose an earlier popup before adding a new one, and so
        /// Dispose can release it.
        /// </summary>
        private UIView dayStartPopup;
        private UIRadialMenu pauseMenu;
        private LocationLogic locationLogic;
        private LocationView locationView;
        /// <summary>
        /// Set by SetupChallengeUI; may be null when the day has no challenge, and then the
        /// challenge controls stay hidden.
        /// </summary>
        private ChallengeBase challenge;
        /// <summary>
        /// True while the challenge hint bubble is shown; OnClickPlaying hides it on any click and
        /// reopens it only from a click on challengeControls.
        /// </summary>
        private bool challengeHintIsVisible;
        /// <summary>
        /// Lets OnBoosterDeactivated, which only receives the booster as sender, find the button it
        /// must slide off screen.
        /// </summary>
        private Dictionary<ActivatableBoosterBase, BoosterButton> boosterToButton = new Dictionary<ActivatableBoosterBase, BoosterButton>();
        /// <summary>
        /// Visible tick marks per place. The stack size when a mark is added sets that mark's
        /// horizontal offset, and removal pops the newest mark.
        /// </summary>
        private Dictionary<ILocationPlaceLogic, Stack<dfSprite>> placeToQueueMarks = new Dictionary<ILocationPlaceLogic, Stack<dfSprite>>();
        /// <summary>
        /// Hidden marks kept for reuse, so adding and removing marks does not create a new sprite
        /// each time.
        /// </summary>
        private Stack<dfSprite> queueMarkPool = new Stack<dfSprite>();

        /// <summary>
        /// Fill and outline colours shared by the challenge label and every booster progress label.
        /// </summary>
        private static readonly Color32 LabelColor = new Color32(255, 246, 110, 255);
        private static readonly Color32 LabelOutlineColor = new Color32(255, 93, 150, 255);


        /// <summary>
        /// InitializeControl must run before any Find call, because it creates the controls those
        /// calls look up by name.
        /// </summary>
        public GameUI(LocationLogic locationLogic, LocationView locationView)
            : base()
        {
            this.locationLogic = locationLogic;
            this.locationView = locationView;

            InitializeControl();

            pauseMenu = Find<UIRadialMenu>("pauseMenu");
            // Every icon button is created with "icon-sound", so the icon is switched here for a
            // profile that is already muted.
            string soundIconName = UserProfile.Current.IsSoundMuted ? "icon-sound-off" : "icon-sound";
            Find<UIButton>("soundButton").IconSprite = soundIconName;

            // Static event, so Dispose removes this handler; otherwise a disposed GameUI would
            // still reload the game after a purchase.
            StarterPackPopup.StarterPackPurchased += OnStarterPackPurchased;
        }


        /// <summary>
        /// Reloads the game scene through SceneManager whenever a starter pack purchase is
        /// reported.
        /// </summary>
        private void OnStarterPackPurchased(object sender, EventArgs args)
        {
            SceneManager.Instance.LoadGame();
        }


        /// <summary>
        /// Adds one tick mark above a place, shifted half a mark width for each mark already there.
        /// With a 20 by 20 mark, the first mark (count 0) gets an offset of -10, the second 0 and
        /// the third +10, all 20 units above the place's screen point.
        /// </summary>
        public void AddLocationPlaceQueueMark(ILocationPlaceLogic place)
        {
            if (!placeToQueueMarks.ContainsKey(place))
                placeToQueueMarks[place] = new Stack<dfSprite>();

            dfSprite queueMark = GetQueueMark();

            Vector3 placeScreenPosition = UIManager.WorldPointToGUI(place.QueueMarkPosition);
            // The count is read before Push, so it still excludes the new mark.
            Vector3 offsetVector = new Vector3(queueMark.Width / 2 * (placeToQueueMarks[place].Count - 1), -queueMark.Height, 0);
            queueMark.RelativePosition = placeScreenPosition + offsetVector;

            placeToQueueMarks[place].Push(queueMark);
        }


        /// <summary>
        /// Pops the newest mark for the place and returns it to the pool. An unknown place or an
        /// empty stack is ignored, and the empty stack stays in the dictionary.
        /// </summary>
        public void RemoveLocationPlaceQueueMark(ILocationPlaceLogic place)
        {
            if (placeToQueueMarks.ContainsKey(place))
            {
                Stack<dfSprite> placeMarks = placeToQueueMarks[place];
                if (placeMarks.Count > 0)
                    ReleaseQueueMark(placeMarks.Pop());
            }
        }


        /// <summary>
        /// Reuses a pooled mark when one exists. Otherwise it creates a sprite on Root, sends it
        /// behind other controls and makes it non-interactive, loading the atlas for each new
        /// sprite.
        /// </summary>
        private dfSprite GetQueueMark()
        {
            dfSprite queueMark;
            if (queueMarkPool.Count > 0)
            {
                queueMark = queueMarkPool.Pop();
                queueMark.IsVisible = true;
            }
            else
            {
                queueMark = Root.AddControl<dfSprite>();
                queueMark.SendToBack();
                queueMark.IsInteractive = false;
                queueMark.Atlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
                queueMark.SpriteName = "icon-tick-small";
            }

            return queueMark;
        }


        /// <summary>
        /// Hides the sprite instead of destroying it, so it stays under Root and GetQueueMark can
        /// show it again.
        /// </summary>
        private void ReleaseQueueMark(dfSprite queueMark)
        {
            queueMark.IsVisible = false;
            queueMarkPool.Push(queueMark);
        }


        /// <summary>
        /// Write-only pass-through, so ClockView must be assigned before this property is set.
        /// </summary>
        public float TimeProgress
        {
            set
            {
                ClockView.TimeProgress = value;
            }
        }


        public ClockView ClockView { get; set; }


        /// <summary>
        /// OpenShopAtGameStart is set by the Upgrade result of the day result popup. It is cleared
        /// before the shop opens, so the next load shows the day-start popup, and closing the shop
        /// also leads there through OnChildClosed.
        /// </summary>
        public void ShowStartUI()
        {
            if (UserProfile.Current.OpenShopAtGameStart)
            {
                UserProfile.Current.OpenShopAtGameStart = false;
                ShowShopUI();
            }
            else
                ShowDayStartPopup();
        }


        public void ShowChallengeBarHint()
        {
            AddChild(new HintBubble(
                "Fill up the bar to complete the daily challenge and earn a star!",
                Find("challengeMeterFrame")));
        }


        /// <summary>
        /// Skipped while any hint bubble is active, so hints never stack.
        /// </summary>
        public void ShowPickUpMoneyHint(Rect rect)
        {
            if (HintBubble.ActiveHintBubbleCount == 0)
                AddChild(new HintBubble("Please pick up all your cash!", rect));
        }


        /// <summary>
        /// Shown once per profile. The flag is saved only after a button is found, so with no
        /// activatable booster equipped the hint stays pending for a later call.
        /// </summary>
        public void ShowActivatableBoosterHint()
        {
            if (!UserProfile.Current.GetBool("isActivatableBoosterHintShown")
                && HintBubble.ActiveHintBubbleCount == 0)
            {
                BoosterButton button = ActivatableBoosterButton;
                if (button != null)
                {
                    AddChild(new HintBubble("Tap this booster when you want to activate it!", button));
                    UserProfile.Current.SetBool("isActivatableBoosterHintShown", true);
                }
            }
        }


        /// <summary>
        /// Scans slots 0 to 2 in order and returns the first button holding an activatable booster,
        /// or null. Each Find relies on the layout having created all three buttons, even hidden
        /// ones.
        /// </summary>
        private BoosterButton ActivatableBoosterButton
        {
            get
            {
                for (int i = 0; i < MaxBoosterButtonCount; i ++)
                {
                    BoosterButton button = Find<BoosterButton>("boosterButton_" + i);
                    if (button.Booster != null && button.Booster is ActivatableBoosterBase)
                        return button;
                }
                return null;
            }
        }


        /// <summary>
        /// Same once-per-profile rule as the activatable hint, with its own profile flag.
        /// </summary>
        public void ShowPermanentBoosterHint()
        {
            if (!UserProfile.Current.GetBool("isPermanentBoosterHintShown")
                && HintBubble.ActiveHintBubbleCount == 0)
            {
                BoosterButton button = PermanentBoosterButton;
                if (button != null)
                {
                    AddChild(new HintBubble("This booster is active all through the day", button));
                    UserProfile.Current.SetBool("isPermanentBoosterHintShown", true);
                }
            }
        }


        /// <summary>
        /// Complement of ActivatableBoosterButton: returns the first slot whose booster is set and
        /// is not activatable.
        /// </summary>
        private BoosterButton PermanentBoosterButton
        {
            get
            {
                for (int i = 0; i < MaxBoosterButtonCount; i ++)
                {
                    BoosterButton button = Find<BoosterButton>("boosterButton_" + i);
                    if (button.Booster != null && !(button.Booster is ActivatableBoosterBase))
                        return button;
                }
                return null;
            }
        }


        /// <summary>
        /// The overlay shown here is hidden again, and the menu closed, by the pause or overlay
        /// click in OnClickPaused.
        /// </summary>
        public void ShowPauseUI()
        {
            pauseMenu.Toggle();
            Sounds.SoundManager.Instance.PlayFx("SoundFx/settings_open", false);
            Find("pauseOverlay").IsVisible = true;
        }


        /// <summary>
        /// Disposes the earlier popup first, so returning from the shop does not leave two popups.
        /// The first game on a profile gets FirstDayStartPopup, and SetGamePlayed makes later calls
        /// use DayStartPopup. The chosen result is handled in OnChildClosed.
        /// </summary>
        private void ShowDayStartPopup()
        {
            if (dayStartPopup != null)
                dayStartPopup.Dispose();

            if (!UserProfile.Current.IsGamePlayed)
            {
                UserProfile.Current.SetGamePlayed();
                dayStartPopup = AddChild(new FirstDayStartPopup());
            }
            else
                dayStartPopup = AddChild(new DayStartPopup(locationLogic));
        }


        private void ShowShopUI()
        {
            AddChild(new ShopUI(locationLogic, locationView));
        }


        /// <summary>
        /// The button chosen in this popup comes back as its CloseResult in OnChildClosed.
        /// </summary>
        public void ShowDayResultPopup(DayResult dayResult)
        {
            AddChild(new DayResultPopup(dayResult));
        }


        public void StartPlaying(IList<BoosterBase> boosters, ChallengeBase challenge)
        {
            var pauseButton = Find("pauseButton");
            pauseButton.IsVisible = true;
            MoveControlOnScreen(pauseButton, MoveDirection.Down, ScaleDuration);

            SetupBoosterUI(boosters);

            SetupChallengeUI(challenge);
        }


        /// <summary>
        /// Matches the three buttons created in the layout and the three booster case labels in
        /// OnClickPlaying.
        /// </summary>
        const int MaxBoosterButtonCount = 3;

        /// <summary>
        /// Fills slots from 0 in list order, so the list may hold at most MaxBoosterButtonCount
        /// boosters. The slot index is incremented before the slide-in, so the delays are
        /// ScaleDuration, 2 × ScaleDuration and 3 × ScaleDuration.
        /// </summary>
        private void SetupBoosterUI(IList<BoosterBase> boosters)
        {
            int slotIndex = 0;
            for (int i = 0; i < boosters.Count; i ++)
            {
                BoosterButton button = Find<BoosterButton>("boosterButton_" + slotIndex);
                button.IsVisible = true;
                button.Setup(boosters[i]);
                slotIndex ++;

                // Only activatable boosters are tracked and can leave the screen; permanent ones
                // stay shown for the whole day.
                var activatableBooster = boosters[i] as ActivatableBoosterBase;
                if (activatableBooster != null)
                {
                    activatableBooster.Deactivated += OnBoosterDeactivated;
                    boosterToButton[activatableBooster] = button;
                }

                MoveControlOnScreen(button, MoveDirection.Down, slotIndex * ScaleDuration);
            }
        }


        /// <summary>
        /// The sender must be a booster registered in SetupBoosterUI, since the dictionary indexer
        /// throws for any other key.
        /// </summary>
        private void OnBoosterDeactivated(object sender, EventArgs args)
        {
            var booster = sender as ActivatableBoosterBase;
            var button = boosterToButton[booster];
            MoveControlOffScreen(button, MoveDirection.Up);
        }


        /// <summary>
        /// A null challenge hides the controls and skips the rest. Event subscription, icon,
        /// progress and hint are set up only for a real challenge.
        /// </summary>
        private void SetupChallengeUI(ChallengeBase challenge)
        {
            this.challenge = challenge;

            var control = Find("challengeControls");
            control.IsVisible = challenge != null;

            if (challenge != null)
            {
                challenge.ProgressChanged += OnChallengeProgressChanged;
                Find<dfTextureSprite>("challengeIcon").Texture = (Texture)Assets.ResourceCache.GetAsset(challenge.Config.IconTextureId);
                UpdateChallengeProgress();

                var hintLabel = Find<dfLabel>("challengeHintLabel");
                hintLabel.Text = LocalizationManager.String(challenge.Config.Description);
                // Text and width are set before the background reads the label's Size, because
                // AutoHeight with word wrap makes the label's height follow its text at that fixed
                // width.
                hintLabel.Width = hintLabel.Parent.Width;
                Find("challengeHintBackground").Size = hintLabel.Size;

                MoveControlOnScreen(control, MoveDirection.Down, ScaleDuration);
            }
        }


        private void OnChallengeProgressChanged(object sender, EventArgs args)
        {
            UpdateChallengeProgress();
        }


        /// <summary>
        /// Progress is used as a 0 to 1 fill fraction, and the icon is centred on the fill edge.
        /// For example, a bar at x 12 and 300 wide, at progress 0.5 with a 64-wide icon, puts the
        /// icon at 12 + 150 - 32 = 130 and the label at 130 + 64 = 194.
        /// </summary>
        private void UpdateChallengeProgress()
        {
            var bar = Find<dfSlicedSprite>("challengeMeterBar");
            var icon = Find("challengeIcon");
            var label = Find<dfLabel>("challengeLabel");

            bar.FillAmount = challenge.Progress;

            Vector3 iconPosition = icon.RelativePosition;
            iconPosition.x = bar.RelativePosition.x + bar.Width * challenge.Progress - icon.Width / 2;
            icon.RelativePosition = iconPosition;

            label.Text = challenge.Label;
            label.RelativePosition = new Vector3(icon.RelativePosition.x + icon.Width, label.RelativePosition.y, label.RelativePosition.z);
        }


        /// <summary>
        /// Pulses the challenge panel and fires star bursts at its left, centre and right.
        /// </summary>
        public void ShowChallengePrecompletedEffect()
        {
            var control = Find("challengeControls");

            PulseControl(control);

            CreateStarBurst(control, dfPivotPoint.MiddleLeft);
            CreateStarBurst(control, dfPivotPoint.MiddleCenter);
            CreateStarBurst(control, dfPivotPoint.MiddleRight);
        }


        /// <summary>
        /// Slides the challenge panel up, passing 3 and OnChallengeControlsRemoved as the
        /// completion callback.
        /// </summary>
        public void ShowChallengeCompletedEffect()
        {
            var control = Find("challengeControls");

            MoveControlOffScreen(control, MoveDirection.Up, 3, OnChallengeControlsRemoved);
        }


        /// <summary>
        /// Hides the panel and kills its remaining tweens, so nothing keeps animating a hidden
        /// control.
        /// </summary>
        private void OnChallengeControlsRemoved()
        {
            var control = Find("challengeControls");
            control.IsVisible = false;
            KillTweens (control);
        }


        /// <summary>
        /// Clicks in any game state other than Paused or Playing are ignored.
        /// </summary>
        protected override void OnClick(dfControl source)
        {
            if (locationLogic.State == LocationLogic.GameState.Paused)
                OnClickPaused(source);
            else if (locationLogic.State == LocationLogic.GameState.Playing)
                OnClickPlaying(source);
        }

        /// <summary>
        /// Cases match the control names given in InitializeUniversalLayout.
        /// </summary>
        private void OnClickPaused(dfControl source)
        {
            switch (source.name)
            {
                case "pauseButton":
                case "pauseOverlay":
                    // While the radial menu animates, the click is dropped and the game stays
                    // paused until a later click.
                    if (!pauseMenu.IsAnimating)
                    {
                        pauseMenu.IsOpen = false;
                        Find("pauseOverlay").IsVisible = false;
                        locationLogic.Unpause();
                    }
                    break;
                case "soundButton":
                    // Saves the mute flag to the profile and applies it to SoundManager, then
                    // picks the icon by the same rule as the constructor.
                    UserProfile.Current.IsSoundMuted = !UserProfile.Current.IsSoundMuted;
                    Sounds.SoundManager.Instance.IsMuted = UserProfile.Current.IsSoundMuted;
                    string soundIconName = UserProfile.Current.IsSoundMuted ? "icon-sound-off" : "icon-sound";
                    (source as UIButton).IconSprite = soundIconName;
                    break;
                case "helpButton":
                    AddChild(new HelpPopup());
                    break;
                case "quitButton":
                    // Quit and replay only ask for confirmation here; the scene change happens in
                    // the close callbacks.
                    var quitPopup = new UIMessagePopup(LocalizationManager.String("quit_to_main_menu_prompt"), UIMessagePopup.MessageButtons.OKCancel);
                    quitPopup.SetCloseCallback(OnConfirmQuitPopupClosed);
                    AddChild (quitPopup);
                    break;
                case "replayButton":
                    var replayPopup = new UIMessagePopup(LocalizationManager.String("restart_day_prompt"), UIMessagePopup.MessageButtons.OKCancel);
                    replayPopup.SetCloseCallback(OnConfirmReplayPopupClosed);
                    AddChild(replayPopup);
                    break;
            }
        }


        /// <summary>
        /// Cancel leaves the game paused. On OK, IsEnabled is cleared before the world map loads.
        /// </summary>
        private void OnConfirmQuitPopupClosed(CloseResult result)
        {
            if (result == UIMessagePopup.OkResult)
            {
                IsEnabled = false;
                SceneManager.Instance.LoadWorldMap();
            }
        }


        /// <summary>
        /// On OK, IsEnabled is cleared and the game scene is reloaded; Cancel leaves the game
        /// paused.
        /// </summary>
        private void OnConfirmReplayPopupClosed(CloseResult result)
        {
            if (result == UIMessagePopup.OkResult)
            {
                IsEnabled = false;
                SceneManager.Instance.LoadGame();
            }
        }


        /// <summary>
        /// Any click while playing first hides an open challenge hint. wasChallengeHintVisible
        /// makes a challengeControls click a toggle: if the hint was open, the click only closes
        /// it.
        /// </summary>
        private void OnClickPlaying(dfControl source)
        {
            bool wasChallengeHintVisible = challengeHintIsVisible;

            if (challengeHintIsVisible)
                Find("challengeHint").IsVisible = challengeHintIsVisible = false;

            switch (source.name)
            {
                case "pauseButton":
                    // A pause request is ignored while the radial menu is still animating.
                    if (!pauseMenu.IsAnimating)
                        locationLogic.Pause();
                    break;
                case "challengeControls":
                    if (!wasChallengeHintVisible)
                        Find("challengeHint").IsVisible = challengeHintIsVisible = true;
                    break;
                case "boosterButton_0":
                case "boosterButton_1":
                // The three fixed slot names from the layout; the BoosterButton handles the click
                // itself.
                case "boosterButton_2":
                    (source as BoosterButton).HandleClick();
                    break;
            }
        }


        /// <summary>
        /// Checked in separate groups, one for each popup type: day start, day result, calendar and
        /// shop.
        /// </summary>
        protected override void OnChildClosed(UIView child)
        {
            CloseResult result = child.CloseResult;

            // Upgrade opens the shop, and the shop's ClosedResult below reopens the day-start
            // popup. Play casts the child to DayStartPopupBase to read the booster ids chosen
            // there.
            if (result == DayStartPopupBase.UpgradeResult)
                ShowShopUI();
            else if (result == DayStartPopupBase.PlayResult)
                locationLogic.StartPlaying((child as DayStartPopupBase).SelectedBoosterIds);

            // A null next day means the stage is finished, so the world map loads. Otherwise the
            // next day loads only with a waived prerequisite or enough stars. For example, a
            // prerequisite of 10 with 8 stars and no waiver shows the calendar instead and leaves
            // DayId unchanged.
            if (result == DayResultPopup.ContinueResult)
            {
                var stage = ConfigFactory.Instance.GetConfig<GameStageConfig>(UserProfile.Current.StageId);
                string nextDayId = stage.GetNextDayId(UserProfile.Current.DayId);
                if (nextDayId == null)
                    SceneManager.Instance.LoadWorldMap();
                else
                {
                    int starPrerequisite = ConfigFactory.Instance.GetConfig<DayConfig>(nextDayId).StarPrerequisite;

                    if (UserProfile.Current.IsStageStarPrerequisiteWaived(UserProfile.Current.StageId) ||
                        UserProfile.Current.StarAmount >= starPrerequisite)
                    {
                        UserProfile.Current.DayId = nextDayId;
                        SceneManager.Instance.LoadGame();
                    }
                    else
                    {
                        AddChild(new CalendarPopup(false, true));
                    }
                }

            }
            else if (result == DayResultPopup.ReplayResult)
                SceneManager.Instance.LoadGame();
            else if (result == DayResultPopup.UpgradeResult)
            {
                // One-shot flag that ShowStartUI reads after the reload, so the shop opens instead
                // of the day-start popup.
                UserProfile.Current.OpenShopAtGameStart = true;
                SceneManager.Instance.LoadGame();
            }
            else if (result == DayResultPopup.CalendarResult)
                AddChild(new CalendarPopup(false, true));
            else if (result == DayResultPopup.DressUpResult)
                SceneManager.Instance.LoadDressUp();

            // The selected day becomes the profile's current day before the game scene reloads.
            if (result == CalendarPopup.DaySelectedResult)
            {
                UserProfile.Current.DayId = (child as CalendarPopup).SelectedDayId;
                SceneManager.Instance.LoadGame();
            }
            else if (result == CalendarPopup.WorldMapResult)
                SceneManager.Instance.LoadWorldMap();

            // Returning from the shop always goes back to the day-start popup.
            if (result == ShopUI.ClosedResult)
                ShowDayStartPopup();
        }


        /// <summary>
        /// Removes the static purchase handler and disposes any day-start popup before base
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            StarterPackPopup.StarterPackPurchased -= OnStarterPackPurchased;
            
            if (dayStartPopup != null)
            {
                dayStartPopup.Dispose();
                dayStartPopup = null;
            }

            base.Dispose();
        }


        /// <summary>
        /// All six listed classifications share one universal layout. Any other classification
        /// throws, so the GameUI constructor fails.
        /// </summary>
        protected override void InitializeControl()
        {
            switch (Assets.AssetClassificationUtil.Current)
            {
                case Assets.AssetClassification.Phone:
                case Assets.AssetClassification.Phone2x:
                case Assets.AssetClassification.PhoneWide:
                case Assets.AssetClassification.PhoneWide2x:
                case Assets.AssetClassification.Pad:
                case Assets.AssetClassification.Pad2x:
                    InitializeUniversalLayout();
                    break;
                default:
                    throw new Exception("Current AssetClassification is not supported:" + Assets.AssetClassificationUtil.Current);
            }
        }


        /// <summary>
        /// Builds the whole tree under a full-screen panel. Controls are found later by name, so
        /// renaming one means updating its Find calls and switch cases too.
        /// </summary>
        private void InitializeUniversalLayout()
        {
            dfPanel gameUI = UIManager.Instance.AddControl<dfPanel>();
            dfAtlas atlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
            gameUI.Atlas = atlas;
            gameUI.AllowSignalEvents = false;
            gameUI.name = "gameUI";
            gameUI.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100f / 100f;
            gameUI.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100f / 100f;
            gameUI.RelativePosition = Vector3.zero;

            // Challenge meter
            dfPanel challengeControls = gameUI.AddControl<dfPanel>();
            challengeControls.Atlas = atlas;
            challengeControls.AllowSignalEvents = false;
            challengeControls.name = "challengeControls";
            challengeControls.Width = 324;
            challengeControls.Height = 64;
            challengeControls.IsVisible = false;
            // Centred horizontally at the top edge and hidden until SetupChallengeUI shows it.
            challengeControls.RelativePosition = new Vector3((gameUI.Width - challengeControls.Width) / 2, 0, 0);

            dfSlicedSprite meterFrame = challengeControls.AddControl<dfSlicedSprite>();
            meterFrame.IsInteractive = false;
            meterFrame.Atlas = atlas;
            meterFrame.AllowSignalEvents = false;
            meterFrame.name = "challengeMeterFrame";
            meterFrame.SpriteName = "challenge-meter-frame";
            meterFrame.Width = 324;
            meterFrame.RelativePosition = new Vector3((challengeControls.Width - meterFrame.Width) / 2, 12, 0);

            dfSlicedSprite meterBar = challengeControls.AddControl<dfSlicedSprite>();
            meterBar.IsInteractive = false;
            meterBar.Atlas = atlas;
            meterBar.AllowSignalEvents = false;
            meterBar.name = "challengeMeterBar";
            meterBar.SpriteName = "challenge-meter-bar";
            meterBar.Width = 300;
            // A 300-wide bar inside a 324-wide panel sits at x (324 - 300) / 2 = 12, inset within
            // the frame.
            meterBar.RelativePosition = new Vector3((challengeControls.Width - meterBar.Width) / 2, 22, 0);

            dfTextureSprite challengeIcon = challengeControls.AddControl<dfTextureSprite>();
            challengeIcon.IsInteractive = false;
            challengeIcon.AllowSignalEvents = false;
            challengeIcon.name = "challengeIcon";
            challengeIcon.Width = 64;
            challengeIcon.Height = 64;
            challengeIcon.Pivot = dfPivotPoint.MiddleCenter;
            // Only the starting position; UpdateChallengeProgress recomputes the icon's x on every
            // progress change.
            challengeIcon.RelativePosition = Vector3.zero;

            dfLabel challengeLabel = challengeControls.AddControl<dfLabel>();
            challengeLabel.IsInteractive = false;
            challengeLabel.Atlas = atlas;
            dfFontBase font = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
            challengeLabel.Font = font;
            challengeLabel.AllowSignalEvents = false;
            // AutoSize lets the width follow the text; UpdateChallengeProgress places the label
            // just right of the icon.
            challengeLabel.AutoSize = true;
            challengeLabel.Color = LabelColor;
            challengeLabel.DisabledColor = LabelColor;
            challengeLabel.Outline = true;
            challengeLabel.OutlineSize = 2;
            challengeLabel.OutlineColor = LabelOutlineColor;
            challengeLabel.name = "challengeLabel";
            challengeLabel.RelativePosition = new Vector3(0, 18, 0);

            // Booster buttons, right to left
            AddBoosterButton(gameUI, atlas, font, "boosterButton_0", 5);
            AddBoosterButton(gameUI, atlas, font, "boosterButton_1", 85);
            AddBoosterButton(gameUI, atlas, font, "boosterButton_2", 165);

            // Challenge hint bubble
            dfPanel challengeHint = gameUI.AddControl<dfPanel>();
            challengeHint.IsInteractive = false;
            challengeHint.Atlas = atlas;
            challengeHint.AllowSignalEvents = false;
            challengeHint.name = "challengeHint";
            challengeHint.Width = 380;
            challengeHint.Pivot = dfPivotPoint.MiddleCenter;
            challengeHint.IsVisible = false;
            // Centred below the challenge panel at y 65 and hidden until a challengeControls
            // click.
            challengeHint.RelativePosition = new Vector3((gameUI.Width - challengeHint.Width) / 2, 65, 0);

            dfSlicedSprite hintBackground = challengeHint.AddControl<dfSlicedSprite>();
            hintBackground.IsInteractive = false;
            hintBackground.Atlas = atlas;
            hintBackground.AllowSignalEvents = false;
            hintBackground.name = "challengeHintBackground";
            hintBackground.SpriteName = "hint-background";
            hintBackground.RelativePosition = Vector3.zero;

            dfSprite hintTail = challengeHint.AddControl<dfSprite>();
            hintTail.IsInteractive = false;
            hintTail.Atlas = atlas;
            hintTail.AllowSignalEvents = false;
            hintTail.name = "challengeHintTail";
            hintTail.SpriteName = "hint-tail";
            // The negative y places the tail above the bubble's top edge.
            hintTail.RelativePosition = new Vector3(30, -15, 0);

            dfLabel hintLabel = challengeHint.AddControl<dfLabel>();
            hintLabel.IsInteractive = false;
            hintLabel.Atlas = atlas;
            hintLabel.Font = (Resources.Load("UI/SpeechBubbleFont") as GameObject).GetComponent<dfFontBase>();
            hintLabel.AllowSignalEvents = false;
            hintLabel.AutoSize = false;
            hintLabel.Color = new Color32(0, 0, 0, 0);
            hintLabel.DisabledColor = new Color32(0, 0, 0, 0);
            hintLabel.Outline = false;
            hintLabel.OutlineSize = 2;
            hintLabel.OutlineColor = LabelOutlineColor;
            hintLabel.name = "challengeHintLabel";
            // Height follows the wrapped text at a fixed width, which SetupChallengeUI reads to
            // size the background.
            hintLabel.AutoHeight = true;
            hintLabel.WordWrap = true;
            hintLabel.TextAlignment = TextAlignment.Center;
            hintLabel.Padding = new RectOffset(15, 15, 15, 15);
            hintLabel.RelativePosition = Vector3.zero;

            // Pause overlay and menu
            dfSlicedSprite pauseOverlay = gameUI.AddControl<dfSlicedSprite>();
            pauseOverlay.Atlas = atlas;
            pauseOverlay.AllowSignalEvents = false;
            pauseOverlay.SpriteName = "background-3";
            pauseOverlay.name = "pauseOverlay";
            pauseOverlay.IsVisible = false;
            // Covers the whole panel and stays hidden until ShowPauseUI.
            pauseOverlay.Width = gameUI.Width * 100f / 100f;
            pauseOverlay.Height = gameUI.Height * 100f / 100f;
            pauseOverlay.RelativePosition = Vector3.zero;

            // The four buttons added next are children of this menu and are matched by name in
            // OnClickPaused.
            UIRadialMenu radialMenu = gameUI.AddControl<UIRadialMenu>();
            radialMenu.AllowSignalEvents = false;
            radialMenu.name = "pauseMenu";
            radialMenu.Radius = 160;
            radialMenu.StartAngle = 90;
            radialMenu.RelativePosition = new Vector3(45, 45, 0);

            // Starts as "icon-sound"; the constructor switches it when the profile is muted.
            AddIconButton(radialMenu, atlas, font, "soundButton", "icon-sound", new Vector2(13, 18));
            AddIconButton(radialMenu, atlas, font, "helpButton", "icon-question", new Vector2(22, 13));
            AddIconButton(radialMenu, atlas, font, "quitButton", "icon-home", new Vector2(14, 12));
            AddIconButton(radialMenu, atlas, font, "replayButton", "icon-restore", new Vector2(16, 13));

            // Placed on the main panel rather than in the menu, and hidden until StartPlaying
            // slides it in.
            UIButton pauseButton = AddIconButton(gameUI, atlas, font, "pauseButton", "icon-settings", new Vector2(13, 13));
            pauseButton.IsVisible = false;
            pauseButton.RelativePosition = new Vector3(5, 5, 0);

            // Assigned last; GetQueueMark later adds its tick sprites to this panel.
            Root = gameUI;
        }


        /// <summary>
        /// Places the button rightMargin from the parent's right edge and hides it until
        /// SetupBoosterUI. Its icon, progress label and effect sprite start empty or hidden.
        /// </summary>
        private static void AddBoosterButton(dfPanel parent, dfAtlas atlas, dfFontBase font, string name, float rightMargin)
        {
            BoosterButton button = parent.AddControl<BoosterButton>();
            button.Atlas = atlas;
            button.Font = font;
            button.AllowSignalEvents = false;
            button.BackgroundSprite = "button-skin-up";
            button.PressedSprite = "button-skin-down";
            button.name = name;
            button.IsVisible = false;
            button.RelativePosition = new Vector3(parent.Width - button.Width - rightMargin, 5, 0);

            dfTextureSprite icon = button.AddControl<dfTextureSprite>();
            icon.IsInteractive = false;
            icon.AllowSignalEvents = false;
            icon.name = "boosterIcon";
            icon.Width = 80;
            icon.Height = 80;
            icon.RelativePosition = Vector3.zero;

            dfLabel progressLabel = button.AddControl<dfLabel>();
            progressLabel.IsInteractive = false;
            progressLabel.Atlas = atlas;
            progressLabel.Font = font;
            progressLabel.AllowSignalEvents = false;
            progressLabel.AutoSize = false;
            progressLabel.Color = LabelColor;
            progressLabel.DisabledColor = LabelColor;
            progressLabel.Outline = true;
            progressLabel.OutlineSize = 2;
            progressLabel.OutlineColor = LabelOutlineColor;
            progressLabel.name = "boosterProgressLabel";
            progressLabel.Text = string.Empty;
            progressLabel.AutoHeight = true;
            progressLabel.TextAlignment = TextAlignment.Center;
            progressLabel.IsVisible = false;
            // Spans the full button width, so centred text sits in the middle of the button.
            progressLabel.Width = button.Width;
            progressLabel.RelativePosition = new Vector3(0, 27, 0);

            dfSprite effectSprite = button.AddControl<dfSprite>();
            effectSprite.IsInteractive = false;
            effectSprite.Atlas = atlas;
            effectSprite.AllowSignalEvents = false;
            effectSprite.name = "boosterEffectSprite";
            effectSprite.SpriteName = "booster-button-effect";
            effectSprite.Pivot = dfPivotPoint.MiddleCenter;
            effectSprite.IsVisible = false;
            effectSprite.RelativePosition = new Vector3(-3, 7, 0);
        }


        /// <summary>
        /// Applies the shared button skin and puts the button at the origin. The button is returned
        /// so the caller can reposition or hide it.
        /// </summary>
        private static UIButton AddIconButton(dfControl parent, dfAtlas atlas, dfFontBase font, string name, string iconSprite, Vector2 iconOffset)
        {
            UIButton button = parent.AddControl<UIButton>();
            button.Atlas = atlas;
            button.Font = font;
            button.AllowSignalEvents = false;
            button.BackgroundSprite = "button-skin-up";
            button.PressedSprite = "button-skin-down";
            button.IconSprite = iconSprite;
            button.IconOffset = iconOffset;
            button.name = name;
            button.RelativePosition = Vector3.zero;
            return button;
        }
    }
}
