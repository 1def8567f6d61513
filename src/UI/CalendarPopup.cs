/*
 * Builds and runs the calendar popup for the current stage. It shows a grid of day panels with a
 * separate row of day-number labels and a frame marking a day, plus buttons to close, return to
 * the world map, or open leaderboard and achievements. The constructor builds every control in
 * code; then Setup finds them by name and fills each day from the stage config and user profile,
 * so the two must run in that order before Open. Tapping an unlocked day records its id, slides
 * the frame to it and closes with DaySelectedResult; tapping a locked day only explains why.
 * CloseResult instances name the ways the popup can close.
 */
using System;
using Assets;
using Services.Gaming;
using Localization;
using Sounds;
using Configs;
using Interstitials;
using Saves;

namespace UI {
  [UILayout("calendar_popup")]
  public class CalendarPopup : UIPopupBase {
    /// <summary>
    /// Callers tell outcomes apart by these shared instances; the close button instead calls the
    /// parameterless Close from the base class.
    /// </summary>
    public static readonly CloseResult DaySelectedResult = new CloseResult("daySelected");
    public static readonly CloseResult WorldMapResult = new CloseResult("worldMap");

    /// <summary>
    /// Set only when an unlocked day is tapped; stays null for other ways of closing.
    /// </summary>
    public string SelectedDayId { get; private set; }

    private readonly GameStageConfig stageConfig;
    private readonly UserProfile userProfile;
    /// <summary>
    /// Last unlocked day in calendar order, or the first day's panel if no later day is unlocked;
    /// the first-run hint points at it.
    /// </summary>
    private dfControl lastPlayableDayPanel;
    private bool isPurchasing;

    public CalendarPopup(bool isCloseButtonVisible, bool isWorldMapButtonVisible) : base(true) {
      userProfile = UserProfile.Current;
      stageConfig = ConfigFactory.Instance.GetConfig<GameStageConfig>(userProfile.StageId);
      // InitializeControl must come first because it creates the controls that Setup looks up by
      // name.
      InitializeControl();
      Setup(isCloseButtonVisible, isWorldMapButtonVisible);
      Open();
      SoundManager.Instance.PlayFx("SoundFx/calendar_app");
    }

    protected override void OnOpened() {
      // The hint is shown once per profile: the flag is saved before the bubble is added, and on
      // later openings the starter pack request runs instead.
      if (!userProfile.GetBool("isCalendarHintShown")) {
        userProfile.SetBool("isCalendarHintShown", true);
        AddChild(new HintBubble(
          "Tap on any unlocked day to play or replay it!",
          lastPlayableDayPanel));
      }
      else {
        InterstitialManager.Instance.RequestStarterPack(this);
      }
    }

    #region Setup

    private void Setup(bool isCloseButtonVisible, bool isWorldMapButtonVisible) {
      this.Find("closeButton").IsVisible = isCloseButtonVisible;
      this.Find("worldMapButton").IsVisible = isWorldMapButtonVisible;
      this.Find<UIWindowBackground>("windowBackground").HeaderText = LocalizationManager.String(stageConfig.CalendarHeader);

      var daysContainer = this.Find("daysContainer");
      // Layout is suspended while clones are added, and resumed only once the flow layouts exist
      // and PerformLayout places everything.
      daysContainer.SuspendLayout();
      var dayNumsContainer = this.Find("dayNumsContainer");
      dayNumsContainer.SuspendLayout();

      // The designed panel doubles as day 1 and as the source of clones: it is set up first, so
      // each clone starts as a copy of day 1 and is set up again for its own day.
      var dayPanelPrefab = daysContainer.Find<CalendarDayPanel>("dayPanel");
      SetupDayPanel(dayPanelPrefab, 0, 0);
      // The frame goes to the first panel whose id equals the profile's current day; with no match
      // it is hidden below.
      CalendarDayPanel dayMarkTarget = userProfile.DayId == stageConfig.DayIds[0] ? dayPanelPrefab : null;
      var dayNumLabelPrefab = dayNumsContainer.Find<dfLabel>("dayNumLabel");
      // Day 1's label always shows 1; later labels are blank when their day is locked.
      dayNumLabelPrefab.Text = "1";
      dayNumLabelPrefab.ZOrder = 0;
      lastPlayableDayPanel = dayPanelPrefab;

      // Example with 5 day ids: panels and labels with z-orders 1 to 4 are cloned, and labels read
      // 2 to 5 where the day is unlocked.
      for (var i = 1; i < stageConfig.DayIds.Count; i++) {
        var dayPanel = UnityEngine.Object.Instantiate(dayPanelPrefab) as CalendarDayPanel;
        SetupDayPanel(dayPanel, i, i);
        daysContainer.AddControl(dayPanel);
        if (dayMarkTarget == null && stageConfig.DayIds[i] == userProfile.DayId) {
          dayMarkTarget = dayPanel;
        }
        var dayNumLabel = UnityEngine.Object.Instantiate(dayNumLabelPrefab) as dfLabel;
        dayNumLabel.ZOrder = i;
        dayNumsContainer.AddControl(dayNumLabel);
        if (dayPanel.IsLocked) {
          dayNumLabel.Text = string.Empty;
        }
        else {
          dayNumLabel.Text = (i + 1).ToString();
          lastPlayableDayPanel = dayPanel;
        }
      }

      var dayPanelsFlowLayout = (daysContainer.gameObject.AddComponent<dfPanelFlowLayout>());
      dayPanelsFlowLayout.Direction = dfControlOrientation.Horizontal;
      daysContainer.ResumeLayout();
      dayPanelsFlowLayout.PerformLayout();

      // Labels flow the same way in their own container, in z-order matching the panels' order.
      var dayNumsFlowLayout = dayNumsContainer.gameObject.AddComponent<dfPanelFlowLayout>();
      dayNumsFlowLayout.Direction = dfControlOrientation.Horizontal;
      dayNumsContainer.ResumeLayout();
      dayNumsFlowLayout.PerformLayout();

      if (dayMarkTarget == null) {
        Find("dayMark").IsVisible = false;
      }
      else {
        // The frame is a child of mainContainer while panels are children of daysContainer, so the
        // container offset is added. daysContainer sits at (26, 15), from (800 - 752) / 2 + 2, so
        // a panel at (125, 0) puts the frame at (151, 15).
        var newPos = dayMarkTarget.RelativePosition + dayMarkTarget.Parent.RelativePosition;
        Find("dayMark").RelativePosition = newPos;
      }
    }

    private void SetupDayPanel(CalendarDayPanel dayPanel, int dayNum, int zOrder) {
      dayPanel.ZOrder = zOrder;
      var dayId = stageConfig.DayIds[dayNum];
      // A day is unlocked only when the previous day's goal is done and no stars are missing.
      var isLocked = !(IsPrevDayCompleted(dayId) && NeedStarsForDay(dayId) == 0);
      // Each completed goal kind adds one, giving 0 to 3 stars; a day with only the expert goal
      // done still shows one star.
      var starAmount =
        (userProfile.IsGoalCompleted(dayId) ? 1 : 0) +
        (userProfile.IsExpertGoalCompleted(dayId) ? 1 : 0) +
        (userProfile.IsChallengeCompleted(dayId) ? 1 : 0);
      dayPanel.Setup(dayId, isLocked, starAmount);
    }

    private bool IsPrevDayCompleted(string dayId) {
      var prevDayId = stageConfig.GetPrevDayId(dayId);
      // When GetPrevDayId returns null there is no earlier day to finish.
      if (prevDayId == null) return true;
      return userProfile.IsGoalCompleted(prevDayId);
    }

    /// <summary>
    /// Returns 0 when the stage waives the requirement or the profile has enough stars; otherwise
    /// it returns the full requirement, not the shortfall. With 10 stars and a requirement of 15 it
    /// returns 15, and SelectDay's message gets 10 and 15.
    /// </summary>
    private int NeedStarsForDay(string dayId) {
      if (userProfile.IsStageStarPrerequisiteWaived(userProfile.StageId)) {
        return 0;
      }
      var requiredStars = ConfigFactory.Instance.GetConfig<DayConfig>(dayId).StarPrerequisite;
      return userProfile.StarAmount >= requiredStars ? 0 : requiredStars;
    }

    #endregion

    #region Input

    protected override void OnClick(dfControl source) {
      if (isPurchasing) return;
      // Dispatch is by control name, so these cases depend on the names set in
      // __InitializeControl_Universal; any other tapped control counts only if it is a
      // CalendarDayPanel.
      switch (source.name) {
        case "closeButton": {
            Close();
            break;
          }
        case "leaderboardButton": {
            if (GamingService.Instance.IsEnabled) {
              GamingService.Instance.ShowLeaderboardUI();
            }
            else {
              ShowGamingServiceDisabledMessage();
            }
            break;
          }
        case "achievementsButton": {
            if (GamingService.Instance.IsEnabled) {
              GamingService.Instance.ShowAchievementsUI();
            }
            else {
              ShowGamingServiceDisabledMessage();
            }
            break;
          }
        case "worldMapButton": {
            Close(WorldMapResult);
            break;
          }
        default: {
            if (source is CalendarDayPanel) {
              SelectDay(source as CalendarDayPanel);
            }
            break;
          }
      }
    }

    private void ShowGamingServiceDisabledMessage() {
      AddChild(new UIMessagePopup(
        LocalizationManager.String("google_play_game_disabled"),
        UIMessagePopup.MessageButtons.OK));
    }

    /// <summary>
    /// Locked reasons are checked with an unfinished previous day taking precedence over missing
    /// stars, and both are recomputed from the current profile rather than read from the panel.
    /// </summary>
    private void SelectDay(CalendarDayPanel dayPanel) {
      if (dayPanel.IsLocked) {
        var needStars = NeedStarsForDay(dayPanel.DayId);
        if (!IsPrevDayCompleted(dayPanel.DayId)) {
          var popup = new UIMessagePopup(
            LocalizationManager.String("complete_previous_day_message"),
            UIMessagePopup.MessageButtons.OK);
          AddChild(popup);
        }
        else if (needStars > 0) {
          var newMessage = string.Format(LocalizationManager.String("not_enough_stars_to_play_day_message"), userProfile.StarAmount, needStars);
          var popup = new UIMessagePopup(newMessage, UIMessagePopup.MessageButtons.OK);
          AddChild(popup);
        }
      }
      else {
        SelectedDayId = dayPanel.DayId;
        // The popup is disabled as soon as a day is chosen, before the frame moves or the popup
        // closes.
        IsEnabled = false;
        var dayMark = Find("dayMark");
        var newPos = dayPanel.RelativePosition + dayPanel.Parent.RelativePosition;
        // A gap under 1 unit means the frame already sits on this panel, so the popup closes at
        // once without the slide sound.
        if (UnityEngine.Vector3.Distance(dayMark.RelativePosition, newPos) < 1f) {
          Close(DaySelectedResult);
        }
        else {
          SoundManager.Instance.PlayFx("SoundFx/select_square_moving_around");
          // Closing is deferred to the tween's completion callback.
          MoveControl(dayMark, newPos, completedCallback: OnMarkTweenCompleted);
        }
      }
    }

    private void OnMarkTweenCompleted() {
      Close(DaySelectedResult);
    }

    #endregion

    #region Close

    /// <summary>
    /// Every close with a result, including the world map and day results, plays the closing sound
    /// before the base close.
    /// </summary>
    public override void Close(CloseResult result) {
      SoundManager.Instance.PlayFx("SoundFx/calendar_disapp");
      base.Close(result);
    }

    #endregion

    #region Design

    protected override void InitializeControl() {
      // All six listed classifications build the same layout; any other value throws, so the
      // constructor never reaches Setup.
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
      // Every control below is created under this full-screen panel, which becomes Root at the
      // end; multiplying by 100f and dividing by 100f leaves sizes unchanged.
      var calendarPopup = UIManager.Instance.AddControl<dfPanel>();
      var atlasGO = UnityEngine.Resources.Load("UI/UIAtlas") as UnityEngine.GameObject;
      var atlas = atlasGO.GetComponent<dfAtlas>();
      calendarPopup.Atlas = atlas;
      calendarPopup.AllowSignalEvents = false;
      calendarPopup.name = "calendarPopup";
      calendarPopup.Width = AssetClassificationUtil.ClassifiedScreenWidth * 100f / 100f;
      calendarPopup.Height = AssetClassificationUtil.ClassifiedScreenHeight * 100f / 100f;
      calendarPopup.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
      var overlay = calendarPopup.AddControl<dfSlicedSprite>();
      overlay.Atlas = atlas;
      overlay.AllowSignalEvents = false;
      overlay.SpriteName = "background-3";
      overlay.name = "overlay";
      overlay.Width = calendarPopup.Width * 100f / 100f;
      overlay.Height = calendarPopup.Height * 100f / 100f;
      overlay.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
      var mainContainer = calendarPopup.AddControl<dfPanel>();
      mainContainer.Atlas = atlas;
      mainContainer.AllowSignalEvents = false;
      mainContainer.name = "mainContainer";
      mainContainer.Width = 800f;
      mainContainer.Height = 550f;
      mainContainer.Pivot = dfPivotPoint.MiddleCenter;
      // The 800 by 550 main panel is centred on screen and shifted 15 down.
      mainContainer.RelativePosition = new UnityEngine.Vector3((calendarPopup.Width - mainContainer.Width) / 2f, (calendarPopup.Height - mainContainer.Height) / 2f + 15f, 0f);
      var windowBackground = mainContainer.AddControl<UIWindowBackground>();
      windowBackground.Atlas = atlas;
      var font_38_945ca748 = (UnityEngine.Resources.Load("UI/WalibiHolland" + "-38") as UnityEngine.GameObject).GetComponent<dfFontBase>();
      windowBackground.Font = font_38_945ca748;
      windowBackground.AllowSignalEvents = false;
      windowBackground.TextColor = new UnityEngine.Color32(255, 246, 110, 255);
      windowBackground.TextOutline = true;
      windowBackground.TextOutlineSize = 2;
      windowBackground.TextOutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
      windowBackground.BackgroundSprite = null;
      windowBackground.FrameSprite = "window-panel";
      windowBackground.HeaderSprite = "window-header";
      windowBackground.OverlayLeftSprite = "window-overlay-left";
      windowBackground.OverlayRightSprite = "window-overlay-right";
      windowBackground.HeaderPadding = new UnityEngine.Rect(60f, 14f, 60f, -6f);
      windowBackground.BackgroundPadding = new UnityEngine.Rect(30f, 18f, 30f, 75f);
      windowBackground.OverlayLeftOffset = new UnityEngine.Vector3(-7f, -31f, 0f);
      windowBackground.OverlayRightOffset = new UnityEngine.Vector3(7f, -28f, 0f);
      windowBackground.name = "windowBackground";
      windowBackground.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
      windowBackground.Width = mainContainer.Width * 100f / 100f;
      windowBackground.Height = mainContainer.Height * 100f / 100f;
      windowBackground.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
      var closeButton = mainContainer.AddControl<UIButton>();
      closeButton.Atlas = atlas;
      var font_32_113a3de0 = (UnityEngine.Resources.Load("UI/WalibiHolland" + "-32") as UnityEngine.GameObject).GetComponent<dfFontBase>();
      closeButton.Font = font_32_113a3de0;
      closeButton.AllowSignalEvents = false;
      closeButton.BackgroundSprite = "button-skin-up-small";
      closeButton.PressedSprite = "button-skin-down-small";
      closeButton.IconSprite = "icon-cross-small";
      closeButton.IconOffset = new UnityEngine.Vector2(15f, 14f);
      closeButton.name = "closeButton";
      // Subtracting -25 places the close button 25 past the right edge and 25 above the top,
      // overhanging the window corner.
      closeButton.RelativePosition = new UnityEngine.Vector3(mainContainer.Width - closeButton.Width - -25f, -25f, 0f);
      var leaderboardButton = mainContainer.AddControl<UIButton>();
      leaderboardButton.Atlas = atlas;
      leaderboardButton.Font = font_32_113a3de0;
      leaderboardButton.AllowSignalEvents = false;
      leaderboardButton.BackgroundSprite = "button-skin-up-large";
      leaderboardButton.PressedSprite = "button-skin-down-large";
      leaderboardButton.IconSprite = "icon-leaderboard-large";
      leaderboardButton.IconOffset = new UnityEngine.Vector2(13f, 13f);
      leaderboardButton.name = "leaderboardButton";
      // The three bottom buttons hang 30 below the window's bottom edge: leaderboard sits 10 left
      // of the left edge, world map is centred, and achievements sits 10 past the right edge.
      leaderboardButton.RelativePosition = new UnityEngine.Vector3(-10f, mainContainer.Height - leaderboardButton.Height - -30f, 0f);
      var worldMapButton = mainContainer.AddControl<UIButton>();
      worldMapButton.Atlas = atlas;
      worldMapButton.Font = font_32_113a3de0;
      worldMapButton.AllowSignalEvents = false;
      worldMapButton.BackgroundSprite = "button-skin-up-large";
      worldMapButton.PressedSprite = "button-skin-down-large";
      worldMapButton.IconSprite = "icon-home-large";
      worldMapButton.IconOffset = new UnityEngine.Vector2(16f, 16f);
      worldMapButton.name = "worldMapButton";
      worldMapButton.RelativePosition = new UnityEngine.Vector3((mainContainer.Width - worldMapButton.Width) / 2f, mainContainer.Height - worldMapButton.Height - -30f, 0f);
      var achievementsButton = mainContainer.AddControl<UIButton>();
      achievementsButton.Atlas = atlas;
      achievementsButton.Font = font_32_113a3de0;
      achievementsButton.AllowSignalEvents = false;
      achievementsButton.BackgroundSprite = "button-skin-up-large";
      achievementsButton.PressedSprite = "button-skin-down-large";
      achievementsButton.IconSprite = "icon-trophy-large";
      achievementsButton.IconOffset = new UnityEngine.Vector2(18f, 18f);
      achievementsButton.name = "achievementsButton";
      achievementsButton.RelativePosition = new UnityEngine.Vector3(mainContainer.Width - achievementsButton.Width - -10f, mainContainer.Height - achievementsButton.Height - -30f, 0f);
      var daysContainer = mainContainer.AddControl<dfPanel>();
      daysContainer.IsInteractive = false;
      daysContainer.Atlas = atlas;
      daysContainer.AllowSignalEvents = false;
      daysContainer.name = "daysContainer";
      daysContainer.Width = 752f;
      daysContainer.RelativePosition = new UnityEngine.Vector3((mainContainer.Width - daysContainer.Width) / 2f + 2f, 15f, 0f);
      // This single panel with its star and lock icons is what Setup clones for every day, so the
      // child names starIcon and lockIcon must match the lookups in CalendarDayPanel.Setup.
      var dayPanel = daysContainer.AddControl<CalendarDayPanel>();
      dayPanel.Atlas = atlas;
      dayPanel.AllowSignalEvents = false;
      dayPanel.name = "dayPanel";
      dayPanel.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
      var starIcon = dayPanel.AddControl<dfSprite>();
      starIcon.IsInteractive = false;
      starIcon.Atlas = atlas;
      starIcon.AllowSignalEvents = false;
      starIcon.name = "starIcon";
      starIcon.RelativePosition = new UnityEngine.Vector3(9f, 35f, 0f);
      var lockIcon = dayPanel.AddControl<dfSprite>();
      lockIcon.IsInteractive = false;
      lockIcon.Atlas = atlas;
      lockIcon.AllowSignalEvents = false;
      lockIcon.name = "lockIcon";
      lockIcon.SpriteName = "icon-lock-small";
      lockIcon.RelativePosition = new UnityEngine.Vector3(33f, 11f, 0f);
      var dayNumsContainer = mainContainer.AddControl<dfPanel>();
      dayNumsContainer.IsInteractive = false;
      dayNumsContainer.Atlas = atlas;
      dayNumsContainer.AllowSignalEvents = false;
      dayNumsContainer.name = "dayNumsContainer";
      dayNumsContainer.Width = 750f;
      // Labels sit in a separate container at the same y offset and nearly the same x (27 versus
      // 26), so they overlay the panels.
      dayNumsContainer.RelativePosition = new UnityEngine.Vector3((mainContainer.Width - dayNumsContainer.Width) / 2f + 2f, 15f, 0f);
      var dayNumLabel = dayNumsContainer.AddControl<dfLabel>();
      dayNumLabel.IsInteractive = false;
      dayNumLabel.Atlas = atlas;
      dayNumLabel.Font = font_32_113a3de0;
      dayNumLabel.AllowSignalEvents = false;
      dayNumLabel.AutoSize = false;
      dayNumLabel.Color = new UnityEngine.Color32(255, 246, 110, 255);
      dayNumLabel.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
      dayNumLabel.Outline = false;
      dayNumLabel.OutlineSize = 2;
      dayNumLabel.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
      dayNumLabel.name = "dayNumLabel";
      dayNumLabel.Padding = new UnityEngine.RectOffset(5, 0, 5, 0);
      dayNumLabel.Width = 125f;
      dayNumLabel.Height = 92f;
      dayNumLabel.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
      // Setup and SelectDay place the frame using panel-plus-container positions, which works
      // because the frame is a direct child of mainContainer, like both containers.
      var dayMark = mainContainer.AddControl<dfPanel>();
      dayMark.IsInteractive = false;
      dayMark.Atlas = atlas;
      dayMark.AllowSignalEvents = false;
      dayMark.name = "dayMark";
      dayMark.RelativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
      var dayMarkSprite = dayMark.AddControl<dfSlicedSprite>();
      dayMarkSprite.IsInteractive = false;
      dayMarkSprite.Atlas = atlas;
      dayMarkSprite.AllowSignalEvents = false;
      dayMarkSprite.SpriteName = "panel-frame";
      dayMarkSprite.Width = 145f;
      dayMarkSprite.Height = 117f;
      // Offset by -13, so the 145 by 117 frame extends 13 above and left of the mark's origin,
      // which Setup aligns with a panel's corner.
      dayMarkSprite.RelativePosition = new UnityEngine.Vector3(-13f, -13f, 0f);
      Root = calendarPopup;
    }
    #endregion
  }

  /// <summary>
  /// Holds a name used only by ToString, giving output such as [CloseResult daySelected].
  /// </summary>
  public sealed class CloseResult {
    private string name;

    public CloseResult(string name) {
      this.name = name;
    }

    public static readonly CloseResult None = new CloseResult("none");

    public override string ToString() {
      return string.Format("[CloseResult {0}]", name);
    }
  }
}
