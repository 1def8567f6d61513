/*
 * Shows the end-of-day summary: InitializeControl builds the whole control tree in code, Setup
 * fills it from the DayResult, and Open starts a timed reveal of the earned, goal, expert-goal and
 * challenge rows, then an optional improved-score badge and the present. Input is disabled during
 * the reveal, and clicks are ignored until MakeReady sets isReady, either at once when no reward
 * is claimable or after the clapping character is removed. While a challenge reward is still
 * claimable, any click opens a RewardPopup instead of acting on the clicked button. Once the
 * reward is handled, clicks are routed by control name to close results, the rate-app prompt or
 * sharing. The profile (UserProfile.Current) is read and written throughout.
 */
using System;
using Configs;
using UnityEngine;
using UI;
using Localization;
using Saves;
using Achievements;
using Utils;
using System.Collections.Generic;

namespace Game.UI
{
  /// <summary>
  /// Popup for one finished day; every control it looks up with Find is created and named in
  /// __InitializeControl_Universal, so a renamed control there breaks the matching Find or OnClick
  /// case here.
  /// </summary>
  [UILayout("day_result_popup")]
  public class DayResultPopup : UIPopupBase
  {
    /// <summary>
    /// The owner receives one of these through Close. Upgrade and Calendar close at once, Continue
    /// and Replay close after the optional rate prompt, and DressUp is used only after an
    /// avatar-prop reward is claimed.
    /// </summary>
    public static readonly CloseResult UpgradeResult = new CloseResult("upgrade");
    public static readonly CloseResult CalendarResult = new CloseResult("calendar");
    public static readonly CloseResult ContinueResult = new CloseResult("continue");
    public static readonly CloseResult ReplayResult = new CloseResult("replay");
    public static readonly CloseResult DressUpResult = new CloseResult("dressUp");

    /// <summary>
    /// Step between reveal stages. Goal shows at 0.8, expert at 1.6 and challenge at 2.4. The
    /// improved-score badge comes at 3.2 when present, which pushes the present from 3.2 to 4.0.
    /// </summary>
    private const float InvocationDelay = 0.8f;
    /// <summary>
    /// Result of the day being summarised; read by Setup, OnOpened and ProcessAchievements.
    /// </summary>
    private Core.DayResult dayResult;
    /// <summary>
    /// All four flags are computed once in Setup; only canClaimChallengeReward changes later,
    /// cleared in OnRewardPopupClosed after the reward is taken.
    /// </summary>
    private bool goalCompleted, expertGoalCompleted, challengeCompleted, canClaimChallengeReward;

    /// <summary>
    /// Non-null only from the moment ShowPresent adds the character until OnPennyCharacterRemoved
    /// disposes it.
    /// </summary>
    private UICharacterView pennyCharacter;
    /// <summary>
    /// Set only by MakeReady; until then OnClick returns at once, even after ShowPresent has
    /// re-enabled input.
    /// </summary>
    private bool isReady;

    /// <summary>
    /// The order is needed: InitializeControl must build the controls before Setup can Find and
    /// fill them, and Open runs last so the popup is populated before it is shown.
    /// </summary>
    public DayResultPopup(Core.DayResult dayResult) : base(true)
    {
      this.dayResult = dayResult;

      InitializeControl();
      Setup();
      Open();
    }

    /// <summary>
    /// Derives the flags and writes the static texts, button visibility and opening sound; the rows
    /// themselves stay hidden until the reveal methods run.
    /// </summary>
    private void Setup()
    {
      // Meeting a goal exactly counts as reaching it: with Earned 500, Goal 500 and ExpertGoal
      // 800, goalCompleted is true and expertGoalCompleted is false.
      goalCompleted = dayResult.Earned >= dayResult.Goal;
      expertGoalCompleted = dayResult.Earned >= dayResult.ExpertGoal;
      // A day with no challenge counts as completed, so its star shows and its reward can be
      // claimed.
      challengeCompleted = dayResult.Challenge == null || dayResult.Challenge.IsCompleted;
      // The claim is checked for the profile's current DayId, not an id taken from dayResult.
      canClaimChallengeReward = challengeCompleted && !UserProfile.Current.IsChallengeRewardClaimed(UserProfile.Current.DayId);

      Find<UIWindowBackground>("windowBackground").HeaderText = LocalizationManager.String(goalCompleted ? "DAY_SUCCESSFUL" : "GOAL_NOT_MET");

      // Concatenating with an empty string turns the numbers into their default text form.
      Find<dfLabel>("earnedLabel").Text = "" + dayResult.Earned;
      Find<dfLabel>("goalLabel").Text = "" + dayResult.Goal;
      Find<dfLabel>("expertGoalLabel").Text = "" + dayResult.ExpertGoal;
      Find<dfLabel>("challengeLabel").Text = LocalizationManager.String(challengeCompleted ? "COMPLETE" : "INCOMPLETE");

      // replayButton sits on upgradeButton's spot, and continueButton sits on
      // replayFailedDayButton's spot, so each pair shows exactly one button. A successful day gets
      // replay and continue, a failed one gets upgrade and retry. calendarButton is never hidden.
      Find("replayButton").IsVisible = Find("continueButton").IsVisible = goalCompleted;
      Find("upgradeButton").IsVisible = Find("replayFailedDayButton").IsVisible = !goalCompleted;

      Sounds.SoundManager.Instance.PlayFx(goalCompleted ? "SoundFx/day_end_success_pop_up_opens" : "SoundFx/day_end_failed_pop_up_opens");
    }

    /// <summary>
    /// Input stays off for the whole reveal; ShowPresent turns it back on as the final stage.
    /// </summary>
    protected override void OnOpened()
    {
      IsEnabled = false;

      // The earned row appears immediately, with no delay, while the later rows are scheduled
      // below.
      Find("earnedPrefixLabel").IsVisible = Find("earnedCoinsIcon").IsVisible = Find("earnedLabel").IsVisible = true;
      CreateStarBurst(Find("earnedLabel"));
      Sounds.SoundManager.Instance.PlayFx("SoundFx/numbers_appear_day_end_pop_up");

      DelayedInvocation.Invoke(ShowGoal, InvocationDelay);
      DelayedInvocation.Invoke(ShowExpertGoal, InvocationDelay * 2);
      DelayedInvocation.Invoke(ShowChallenge, InvocationDelay * 3);

      // The improved-score stage only exists when the day beat a previous score, which shifts the
      // present one step later.
      if (dayResult.ImprovedScore)
      {
        DelayedInvocation.Invoke(ShowImprovedScore, InvocationDelay * 4);
        DelayedInvocation.Invoke(ShowPresent, InvocationDelay * 5);
      }
      else
      {
        DelayedInvocation.Invoke(ShowPresent, InvocationDelay * 4);
      }
    }

    /// <summary>
    /// Shows the goal row and exactly one of the lit or empty stars; the animation and sound play
    /// only when the goal was met.
    /// </summary>
    private void ShowGoal()
    {
      Find("goalPrefixLabel").IsVisible = Find("goalCoinsIcon").IsVisible = Find("goalLabel").IsVisible = true;
      UIAnimatedSprite sprite = Find<UIAnimatedSprite>("goalStarIconOn");
      sprite.IsVisible = goalCompleted;
      Find("goalStarIconOff").IsVisible = !goalCompleted;

      if (goalCompleted)
      {
        ShowEarnedStarSprite(sprite);
        Sounds.SoundManager.Instance.PlayFx("SoundFx/star_1");
      }
    }

    /// <summary>
    /// Same pattern as ShowGoal for the expert row. When the goal star is also lit, the new star's
    /// animation is synced to it.
    /// </summary>
    private void ShowExpertGoal()
    {
      Find("expertGoalPrefixLabel").IsVisible = Find("expertGoalCoinsIcon").IsVisible = Find("expertGoalLabel").IsVisible = true;
      UIAnimatedSprite sprite = Find<UIAnimatedSprite>("expertStarIconOn");
      sprite.IsVisible = expertGoalCompleted;
      Find("expertStarIconOff").IsVisible = !expertGoalCompleted;

      if (expertGoalCompleted)
      {
        ShowEarnedStarSprite(sprite);
        UIAnimatedSprite goalStarIconOn = Find<UIAnimatedSprite>("goalStarIconOn");
        // If the goal star is hidden, the expert star plays unsynced from its own start.
        if (goalStarIconOn.IsVisible)
        {
          sprite.SyncAnimation(goalStarIconOn);
        }
        Sounds.SoundManager.Instance.PlayFx("SoundFx/star_2");
      }
    }

    /// <summary>
    /// Challenge row reveal. A lit star syncs to the goal star first and falls back to the expert
    /// star, so all lit stars share one animation phase.
    /// </summary>
    private void ShowChallenge()
    {
      Find("challengeLabel").IsVisible = Find("challengePrefixLabel").IsVisible = Find("challengeLabelBackground").IsVisible = true;
      UIAnimatedSprite sprite = Find<UIAnimatedSprite>("challengeStarIconOn");
      sprite.IsVisible = challengeCompleted;
      Find("challengeStarIconOff").IsVisible = !challengeCompleted;

      if (challengeCompleted)
      {
        ShowEarnedStarSprite(sprite);
        UIAnimatedSprite goalStarIconOn = Find<UIAnimatedSprite>("goalStarIconOn");
        UIAnimatedSprite expertStarIconOn = Find<UIAnimatedSprite>("expertStarIconOn");
        if (goalStarIconOn.IsVisible)
        {
          sprite.SyncAnimation(goalStarIconOn);
        }
        else if (expertStarIconOn.IsVisible)
        {
          sprite.SyncAnimation(expertStarIconOn);
        }
        Sounds.SoundManager.Instance.PlayFx("SoundFx/star_3");
      }
    }

    /// <summary>
    /// Reached only when dayResult.ImprovedScore is true. It reveals the badge with a burst, the
    /// scale/opacity effect and a sound.
    /// </summary>
    private void ShowImprovedScore()
    {
      dfControl badge = Find("improvedScoreBadge");
      badge.IsVisible = true;
      CreateStarBurst(badge);
      ScaleOpacityInControl(badge);
      Sounds.SoundManager.Instance.PlayFx("SoundFx/improved_score");
    }

    /// <summary>
    /// Final reveal stage. It decides the present's look and starts the path that ends in
    /// MakeReady.
    /// </summary>
    private void ShowPresent()
    {
      dfControl presentBadge = Find("presentBadge");

      // A claimable reward shows the full badge with its burst; otherwise the empty badge shows.
      presentBadge.IsVisible = Find("presentBurstEffect").IsVisible = canClaimChallengeReward;
      Find("presentEmptyBadge").IsVisible = !canClaimChallengeReward;
      // The claimed marker follows the profile on its own. An already-claimed day therefore shows
      // both the empty badge and the claimed marker, the same state OnRewardPopupClosed sets.
      Find("presentBadgeClaimed").IsVisible = UserProfile.Current.IsChallengeRewardClaimed(UserProfile.Current.DayId);

      if (canClaimChallengeReward)
      {
        // Pulse, spin and burst play only on a claimable present, drawing the first click to it.
        PulseControl(presentBadge);
        RotateControl(Find("presentBurstEffect"));
        CreateStarBurst(presentBadge);

        // Pennyの表示
        pennyCharacter = new UIPennyView();
        // The character is a child of the popup. Both handlers are detached again in
        // OnPennyCharacterRemoved.
        AddChild(pennyCharacter);
        pennyCharacter.Removed += OnPennyCharacterRemoved;
        pennyCharacter.Clicked += OnPennyCharacterClicked;

        // Plays "clap" once and then removes the character. That removal raises Removed, which
        // leads to MakeReady, so readiness waits for the clap unless the character is clicked
        // first.
        pennyCharacter.EnqueueAnimation("clap", 1).EnqueueCallback(pennyCharacter.Remove);

        Sounds.SoundManager.Instance.PlayFx("SoundFx/happy");
        Sounds.SoundManager.Instance.PlayFx("SoundFx/present_app");
      }
      else
      {
        // Nothing to claim, so the popup is ready as soon as the reveal ends.
        MakeReady();
      }

      // Input is re-enabled here in both branches, but OnClick still ignores clicks until isReady
      // is true.
      IsEnabled = true;
    }

    /// <summary>
    /// Runs when the character leaves, whether the clap finished or it was clicked. Handlers are
    /// detached before Dispose, and the field is nulled so no stale reference remains, before the
    /// popup becomes ready.
    /// </summary>
    private void OnPennyCharacterRemoved(object sender, EventArgs args)
    {
      IsEnabled = true;
      pennyCharacter.Removed -= OnPennyCharacterRemoved;
      pennyCharacter.Clicked -= OnPennyCharacterClicked;
      pennyCharacter.Dispose();
      pennyCharacter = null;
      MakeReady();
    }

    /// <summary>
    /// Share buttons appear only after a met goal. Achievements are reported here, after the
    /// reveal, on either path into this method.
    /// </summary>
    private void MakeReady()
    {
      if (goalCompleted)
      {
        Find("shareTwitterButton").IsVisible = true;
        Find("shareFacebookButton").IsVisible = true;
      }
      isReady = true;
      ProcessAchievements();
    }

    /// <summary>
    /// Clicking the character cuts the clap short; Remove triggers the same Removed handler as the
    /// normal end.
    /// </summary>
    private void OnPennyCharacterClicked(object sender, EventArgs args)
    {
      pennyCharacter.Remove();
    }

    /// <summary>
    /// Registers the six-frame "default" animation and starts it. The sprite was created showing
    /// frame_01, so the first frame matches its idle look.
    /// </summary>
    private void ShowEarnedStarSprite(UIAnimatedSprite sprite)
    {
      CreateStarBurst(sprite);
      sprite.AddAnimation("default", "frame_01", "frame_02", "frame_03", "frame_04", "frame_05", "frame_06");
      sprite.PlayAnimation("default");
    }

    /// <summary>
    /// Reports booster use and whether a customer lost patience, both taken from this day's result.
    /// </summary>
    private void ProcessAchievements()
    {
      AchievementManager.Instance.DayCompleted(dayResult.UsedBoosterCount, dayResult.CustomerLostPatience);
    }

    /// <summary>
    /// Called when RewardPopup closes, whatever it returns. It swaps the badges to the claimed
    /// state, stores the claim and clears the flag so the next click routes to the buttons.
    /// </summary>
    private void OnRewardPopupClosed(CloseResult result)
    {
      Find("presentBurstEffect").IsVisible = Find("presentBadge").IsVisible = false;
      Find("presentBadgeClaimed").IsVisible = Find("presentEmptyBadge").IsVisible = true;

      UserProfile.Current.SetChallengeRewardClaimed(UserProfile.Current.DayId);
      canClaimChallengeReward = false;

      // Only an avatar-prop reward closes this popup; any other result leaves it open on the
      // claimed state.
      if (result == RewardPopup.AvatarPropClaimedResult)
      {
        UserProfile.Current.OpenGameAfterDressUp = true;

        // The day advances only if the stage has a next day and its star prerequisite is met or
        // waived. For example, with prerequisite 12, 10 stars and no waiver, DayId stays as it is.
        GameStageConfig currentConfig = ConfigFactory.Instance.GetConfig<GameStageConfig>(UserProfile.Current.StageId);
        string nextDayId = currentConfig.GetNextDayId(UserProfile.Current.DayId);
        if (nextDayId != null)
        {
          int starPrerequisite = ConfigFactory.Instance.GetConfig<DayConfig>(nextDayId).StarPrerequisite;
          if (UserProfile.Current.IsStageStarPrerequisiteWaived(UserProfile.Current.StageId) || UserProfile.Current.StarAmount >= starPrerequisite)
          {
            UserProfile.Current.DayId = nextDayId;
          }
        }

        // The owner gets DressUpResult. OpenGameAfterDressUp and the possibly advanced DayId are
        // already stored in the profile.
        Close(DressUpResult);
      }
    }

    /// <summary>
    /// Clicks before MakeReady are dropped. While a reward is claimable, a click on any control
    /// opens the reward instead of acting on that control.
    /// </summary>
    protected override void OnClick(dfControl source)
    {
      if (!isReady) return;

      // The profile is checked again so a reward already recorded as claimed cannot be opened
      // twice.
      if (canClaimChallengeReward && !UserProfile.Current.IsChallengeRewardClaimed(UserProfile.Current.DayId))
      {
        Find("presentBurstEffect").IsVisible = false;
        Sounds.SoundManager.Instance.PlayFx("SoundFx/present_unwrapping");

        // Looks up the reward through the DayConfig for the profile's current DayId.
        ChallengeConfig config = ConfigFactory.Instance.GetConfig<DayConfig>(UserProfile.Current.DayId).Challenge;
        AddChild(new RewardPopup(config.RewardId)).SetCloseCallback(OnRewardPopupClosed);

        // Links the crystalRewardAmountLabel to funds changes and then sets IsFundsChangeSuspended
        // while the reward popup is open.
        SubscribeToFundsChange(null, Find<dfLabel>("crystalRewardAmountLabel"));
        IsFundsChangeSuspended = true;
      }
      else
      {
        // Routing uses the control names assigned in __InitializeControl_Universal. Clicks on any
        // other control, such as a label or the background, do nothing.
        switch (source.name)
        {
          case "continueButton":
            // Continue and both replay buttons may show the rate prompt first. They close only
            // from inside the callback, after that prompt is dismissed.
            TryShowRateAppPopup(() =>
            {
              Close(ContinueResult);
            });
            break;
          case "replayButton":
          case "replayFailedDayButton":
            TryShowRateAppPopup(() =>
            {
              Close(ReplayResult);
            });
            break;
          case "upgradeButton":
            Close(UpgradeResult);
            break;
          case "calendarButton":
            Close(CalendarResult);
            break;
          // The share actions leave the popup open so both can be used.
          case "shareTwitterButton":
            ShareOnTwitter();
            break;
          case "shareFacebookButton":
            ShareOnFacebook();
            break;
        }
      }
    }

    /// <summary>
    /// Shows RateUsPopup when CheckRateApp allows it, otherwise runs the callback at once. In both
    /// cases the callback runs exactly once.
    /// </summary>
    private void TryShowRateAppPopup(Action callback)
    {
      if (Interstitials.InterstitialManager.Instance.CheckRateApp()) {
        AddChild(new RateUsPopup()).SetCloseCallback((CloseResult result) =>
        {
          // Rate marks the app rated and opens the link; No only marks it rated. Any other result
          // marks nothing, so CheckRateApp can offer the prompt again later.
          if (result == RateUsPopup.RateResult) {
            Interstitials.InterstitialManager.Instance.SetAppRated();
            Utils.UrlUtil.OpenRateUsLink();
          } else if (result == RateUsPopup.NoResult){
            Interstitials.InterstitialManager.Instance.SetAppRated();
          }
          callback();
        });
      } else {
        callback();
      }
    }

    private void ShareOnFacebook()
    {
      // The statistic is recorded before the app link is opened.
      StatUtil.SharedScoreOnFacebook();
      UrlUtil.OpenFacebookAppLink();
    }

    private void ShareOnTwitter()
    {
      StatUtil.SharedScoreOnTwitter();
      // Shares the profile's total CoinAmount, not this day's dayResult.Earned.
      UrlUtil.ShareScoreOnTwitter(UserProfile.Current.CoinAmount);
    }
 
    /// <summary>
    /// Every listed classification uses the same layout. Any other value throws, so a new
    /// AssetClassification needs its own case here.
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

    /// <summary>
    /// Builds the full control tree. Almost every control starts hidden and is later shown by
    /// Setup, the reveal stages or MakeReady.
    /// </summary>
    private void __InitializeControl_Universal()
    {
      var dayResultPopup = UIManager.Instance.AddControl<dfPanel>();
      var uIAtlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
      dayResultPopup.Atlas = uIAtlas;
      dayResultPopup.AllowSignalEvents = false;
      dayResultPopup.name = "dayResultPopup";
      // Multiplying by 100 and dividing by 100 leaves the value unchanged, so the root spans the
      // classified screen size.
      dayResultPopup.Width = 100.0f * Assets.AssetClassificationUtil.ClassifiedScreenWidth / 100.0f;
      dayResultPopup.Height = 100.0f * Assets.AssetClassificationUtil.ClassifiedScreenHeight / 100.0f;
      dayResultPopup.RelativePosition = new Vector3(0.0f, 0.0f, 0.0f);
      
      var overlay = dayResultPopup.AddControl<dfSlicedSprite>();
      overlay.Atlas = uIAtlas;
      overlay.AllowSignalEvents = false;
      overlay.SpriteName = "background-3";
      overlay.name = "overlay";
      overlay.Width = 100.0f * dayResultPopup.Width / 100.0f;
      overlay.Height = 100.0f * dayResultPopup.Height / 100.0f;
      overlay.RelativePosition = new Vector3(0.0f, 0.0f, 0.0f);
      
      var mainContainer = dayResultPopup.AddControl<dfPanel>();
      mainContainer.Atlas = uIAtlas;
      mainContainer.AllowSignalEvents = false;
      mainContainer.name = "mainContainer";
      mainContainer.Width = 800;
      mainContainer.Height = 550;
      mainContainer.Pivot = dfPivotPoint.MiddleCenter;
      // Centres the 800x550 container and then lowers it by 15. On a 1136x640 screen this gives x
      // = (1136-800)/2 = 168 and y = (640-550)/2 + 15 = 60.
      mainContainer.RelativePosition = new Vector3((dayResultPopup.Width - mainContainer.Width) / 2, (dayResultPopup.Height - mainContainer.Height) / 2 + 15, 0.0f);
      
      var windowBackground = mainContainer.AddControl<UIWindowBackground>();
      windowBackground.Atlas = uIAtlas;
      var windowBackgroundFont = (Resources.Load("UI/WalibiHolland-38") as GameObject).GetComponent<dfFontBase>();
      windowBackground.Font = windowBackgroundFont;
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
      windowBackground.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
      windowBackground.Width = 100.0f * mainContainer.Width / 100.0f;
      windowBackground.Height = 100.0f * mainContainer.Height / 100.0f;
      windowBackground.RelativePosition = new Vector3(0.0f, 0.0f, 0.0f);
      
      // The 260-wide oval sits at x 305 behind the 230-wide challengeLabel at x 320, leaving 15 on
      // each side.
      var challengeLabelBackground = mainContainer.AddControl<dfSlicedSprite>();
      challengeLabelBackground.IsInteractive = false;
      challengeLabelBackground.Atlas = uIAtlas;
      challengeLabelBackground.AllowSignalEvents = false;
      challengeLabelBackground.SpriteName = "text-background-oval";
      challengeLabelBackground.name = "challengeLabelBackground";
      challengeLabelBackground.Width = 260;
      challengeLabelBackground.Height = 46;
      challengeLabelBackground.IsVisible = false;
      challengeLabelBackground.RelativePosition = new Vector3(305, 220, 0.0f);
      
      // Coin icons sit at x 405 for earned and x 305 for the rows at y 100 and 160, matching their
      // labels, which sit 10 lower.
      var earnedCoinsIcon = mainContainer.AddControl<SpriteGlintFx>();
      earnedCoinsIcon.IsInteractive = false;
      earnedCoinsIcon.Atlas = uIAtlas;
      earnedCoinsIcon.AllowSignalEvents = false;
      earnedCoinsIcon.SpriteName = "icon-coin";
      earnedCoinsIcon.name = "earnedCoinsIcon";
      earnedCoinsIcon.IsVisible = false;
      earnedCoinsIcon.RelativePosition = new Vector3(405, 25, 0.0f);
      
      var goalCoinsIcon = mainContainer.AddControl<SpriteGlintFx>();
      goalCoinsIcon.IsInteractive = false;
      goalCoinsIcon.Atlas = uIAtlas;
      goalCoinsIcon.AllowSignalEvents = false;
      goalCoinsIcon.SpriteName = "icon-coin-small";
      goalCoinsIcon.name = "goalCoinsIcon";
      goalCoinsIcon.IsVisible = false;
      goalCoinsIcon.RelativePosition = new Vector3(305, 100, 0.0f);
      
      var expertGoalCoinsIcon = mainContainer.AddControl<SpriteGlintFx>();
      expertGoalCoinsIcon.IsInteractive = false;
      expertGoalCoinsIcon.Atlas = uIAtlas;
      expertGoalCoinsIcon.AllowSignalEvents = false;
      expertGoalCoinsIcon.SpriteName = "icon-coin-small";
      expertGoalCoinsIcon.name = "expertGoalCoinsIcon";
      expertGoalCoinsIcon.IsVisible = false;
      expertGoalCoinsIcon.RelativePosition = new Vector3(305, 160, 0.0f);
      
      var goalStarIconOff = mainContainer.AddControl<dfSprite>();
      goalStarIconOff.IsInteractive = false;
      goalStarIconOff.Atlas = uIAtlas;
      goalStarIconOff.AllowSignalEvents = false;
      goalStarIconOff.name = "goalStarIconOff";
      goalStarIconOff.SpriteName = "icon-star-empty";
      goalStarIconOff.IsVisible = false;
      // Stars are right-aligned: x = 800 - star width - 180. Rows sit at y 100, 160 and 220, and
      // each lit and empty star pair shares one spot.
      goalStarIconOff.RelativePosition = new Vector3(mainContainer.Width - goalStarIconOff.Width - 180, 100, 0.0f);
      
      var expertStarIconOff = mainContainer.AddControl<dfSprite>();
      expertStarIconOff.IsInteractive = false;
      expertStarIconOff.Atlas = uIAtlas;
      expertStarIconOff.AllowSignalEvents = false;
      expertStarIconOff.name = "expertStarIconOff";
      expertStarIconOff.SpriteName = "icon-star-empty";
      expertStarIconOff.IsVisible = false;
      expertStarIconOff.RelativePosition = new Vector3(mainContainer.Width - expertStarIconOff.Width - 180, 160, 0.0f);
      
      var challengeStarIconOff = mainContainer.AddControl<dfSprite>();
      challengeStarIconOff.IsInteractive = false;
      challengeStarIconOff.Atlas = uIAtlas;
      challengeStarIconOff.AllowSignalEvents = false;
      challengeStarIconOff.name = "challengeStarIconOff";
      challengeStarIconOff.SpriteName = "icon-star-empty";
      challengeStarIconOff.IsVisible = false;
      challengeStarIconOff.RelativePosition = new Vector3(mainContainer.Width - challengeStarIconOff.Width - 180, 220, 0.0f);
      
      var goalStarIconOn = mainContainer.AddControl<UIAnimatedSprite>();
      goalStarIconOn.IsInteractive = false;
      // One StarSpinAtlas load is shared by all three animated stars. They start on frame_01 at 15
      // frames per second.
      var goalStarIconOnAtlas = (Resources.Load("UI/StarSpinAtlas") as GameObject).GetComponent<dfAtlas>();
      goalStarIconOn.Atlas = goalStarIconOnAtlas;
      goalStarIconOn.AllowSignalEvents = false;
      goalStarIconOn.SpriteName = "frame_01";
      goalStarIconOn.FrameRate = 15;
      goalStarIconOn.name = "goalStarIconOn";
      goalStarIconOn.IsVisible = false;
      goalStarIconOn.RelativePosition = new Vector3(mainContainer.Width - goalStarIconOn.Width - 180, 100, 0.0f);
      
      var expertStarIconOn = mainContainer.AddControl<UIAnimatedSprite>();
      expertStarIconOn.IsInteractive = false;
      expertStarIconOn.Atlas = goalStarIconOnAtlas;
      expertStarIconOn.AllowSignalEvents = false;
      expertStarIconOn.SpriteName = "frame_01";
      expertStarIconOn.FrameRate = 15;
      expertStarIconOn.name = "expertStarIconOn";
      expertStarIconOn.IsVisible = false;
      expertStarIconOn.RelativePosition = new Vector3(mainContainer.Width - expertStarIconOn.Width - 180, 160, 0.0f);
      
      var challengeStarIconOn = mainContainer.AddControl<UIAnimatedSprite>();
      challengeStarIconOn.IsInteractive = false;
      challengeStarIconOn.Atlas = goalStarIconOnAtlas;
      challengeStarIconOn.AllowSignalEvents = false;
      challengeStarIconOn.SpriteName = "frame_01";
      challengeStarIconOn.FrameRate = 15;
      challengeStarIconOn.name = "challengeStarIconOn";
      challengeStarIconOn.IsVisible = false;
      challengeStarIconOn.RelativePosition = new Vector3(mainContainer.Width - challengeStarIconOn.Width - 180, 220, 0.0f);
      
      var improvedScoreBadge = mainContainer.AddControl<dfSprite>();
      improvedScoreBadge.IsInteractive = false;
      improvedScoreBadge.Atlas = uIAtlas;
      improvedScoreBadge.AllowSignalEvents = false;
      improvedScoreBadge.name = "improvedScoreBadge";
      improvedScoreBadge.SpriteName = "improved-score-badge";
      improvedScoreBadge.IsVisible = false;
      // The badge is right-aligned 40 from the container's right edge, near the earned row.
      improvedScoreBadge.RelativePosition = new Vector3(mainContainer.Width - improvedScoreBadge.Width - 40, 30, 0.0f);
      
      var earnedPrefixLabel = mainContainer.AddControl<dfLabel>();
      earnedPrefixLabel.IsInteractive = false;
      earnedPrefixLabel.Atlas = uIAtlas;
      earnedPrefixLabel.Font = windowBackgroundFont;
      earnedPrefixLabel.AllowSignalEvents = false;
      earnedPrefixLabel.AutoSize = true;
      earnedPrefixLabel.Color = new Color32(255, 246, 110, 255);
      earnedPrefixLabel.DisabledColor = new Color32(255, 246, 110, 255);
      earnedPrefixLabel.Outline = true;
      earnedPrefixLabel.OutlineSize = 2;
      earnedPrefixLabel.OutlineColor = new Color32(255, 93, 150, 255);
      earnedPrefixLabel.name = "earnedPrefixLabel";
      // Text is assigned before RelativePosition, so AutoSize has already given the label its text
      // width. The right edge then lands at 800 - 405 = 395, just left of the coin icon at 405.
      earnedPrefixLabel.Text = LocalizationManager.Instance.GetString("EARNED_PREFIX");
      earnedPrefixLabel.IsVisible = false;
      earnedPrefixLabel.RelativePosition = new Vector3(mainContainer.Width - earnedPrefixLabel.Width - 405, 40, 0.0f);
      
      var goalPrefixLabel = mainContainer.AddControl<dfLabel>();
      goalPrefixLabel.IsInteractive = false;
      goalPrefixLabel.Atlas = uIAtlas;
      var goalPrefixLabelFont = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
      goalPrefixLabel.Font = goalPrefixLabelFont;
      goalPrefixLabel.AllowSignalEvents = false;
      goalPrefixLabel.AutoSize = true;
      goalPrefixLabel.Color = new Color32(255, 246, 110, 255);
      goalPrefixLabel.DisabledColor = new Color32(255, 246, 110, 255);
      goalPrefixLabel.Outline = true;
      goalPrefixLabel.OutlineSize = 2;
      goalPrefixLabel.OutlineColor = new Color32(255, 93, 150, 255);
      goalPrefixLabel.name = "goalPrefixLabel";
      goalPrefixLabel.Text = LocalizationManager.Instance.GetString("GOAL_PREFIX");
      goalPrefixLabel.IsVisible = false;
      // Goal-type prefix labels end at 800 - 505 = 295, just left of the coin icons at x 305.
      goalPrefixLabel.RelativePosition = new Vector3(mainContainer.Width - goalPrefixLabel.Width - 505, 110, 0.0f);
      
      var expertGoalPrefixLabel = mainContainer.AddControl<dfLabel>();
      expertGoalPrefixLabel.IsInteractive = false;
      expertGoalPrefixLabel.Atlas = uIAtlas;
      expertGoalPrefixLabel.Font = goalPrefixLabelFont;
      expertGoalPrefixLabel.AllowSignalEvents = false;
      expertGoalPrefixLabel.AutoSize = true;
      expertGoalPrefixLabel.Color = new Color32(255, 246, 110, 255);
      expertGoalPrefixLabel.DisabledColor = new Color32(255, 246, 110, 255);
      expertGoalPrefixLabel.Outline = true;
      expertGoalPrefixLabel.OutlineSize = 2;
      expertGoalPrefixLabel.OutlineColor = new Color32(255, 93, 150, 255);
      expertGoalPrefixLabel.name = "expertGoalPrefixLabel";
      expertGoalPrefixLabel.Text = LocalizationManager.Instance.GetString("EXPERT_GOAL_PREFIX");
      expertGoalPrefixLabel.IsVisible = false;
      expertGoalPrefixLabel.RelativePosition = new Vector3(mainContainer.Width - expertGoalPrefixLabel.Width - 505, 170, 0.0f);
      
      var challengePrefixLabel = mainContainer.AddControl<dfLabel>();
      challengePrefixLabel.IsInteractive = false;
      challengePrefixLabel.Atlas = uIAtlas;
      challengePrefixLabel.Font = goalPrefixLabelFont;
      challengePrefixLabel.AllowSignalEvents = false;
      challengePrefixLabel.AutoSize = true;
      challengePrefixLabel.Color = new Color32(255, 246, 110, 255);
      challengePrefixLabel.DisabledColor = new Color32(255, 246, 110, 255);
      challengePrefixLabel.Outline = true;
      challengePrefixLabel.OutlineSize = 2;
      challengePrefixLabel.OutlineColor = new Color32(255, 93, 150, 255);
      challengePrefixLabel.name = "challengePrefixLabel";
      challengePrefixLabel.Text = LocalizationManager.Instance.GetString("CHALLENGE_PREFIX");
      challengePrefixLabel.IsVisible = false;
      challengePrefixLabel.RelativePosition = new Vector3(mainContainer.Width - challengePrefixLabel.Width - 505, 230, 0.0f);
      
      var earnedLabel = mainContainer.AddControl<dfLabel>();
      earnedLabel.IsInteractive = false;
      earnedLabel.Atlas = uIAtlas;
      earnedLabel.Font = windowBackgroundFont;
      earnedLabel.AllowSignalEvents = false;
      earnedLabel.AutoSize = true;
      earnedLabel.Color = new Color32(255, 246, 110, 255);
      earnedLabel.DisabledColor = new Color32(255, 246, 110, 255);
      earnedLabel.Outline = true;
      earnedLabel.OutlineSize = 2;
      earnedLabel.OutlineColor = new Color32(255, 93, 150, 255);
      earnedLabel.name = "earnedLabel";
      earnedLabel.IsVisible = false;
      // Value labels start at fixed x positions (460 for earned, 355 for the rows), so their text
      // grows to the right.
      earnedLabel.RelativePosition = new Vector3(460, 40, 0.0f);
      
      var goalLabel = mainContainer.AddControl<dfLabel>();
      goalLabel.IsInteractive = false;
      goalLabel.Atlas = uIAtlas;
      goalLabel.Font = goalPrefixLabelFont;
      goalLabel.AllowSignalEvents = false;
      goalLabel.AutoSize = true;
      goalLabel.Color = new Color32(255, 246, 110, 255);
      goalLabel.DisabledColor = new Color32(255, 246, 110, 255);
      goalLabel.Outline = true;
      goalLabel.OutlineSize = 2;
      goalLabel.OutlineColor = new Color32(255, 93, 150, 255);
      goalLabel.name = "goalLabel";
      goalLabel.IsVisible = false;
      goalLabel.RelativePosition = new Vector3(355, 110, 0.0f);
      
      var expertGoalLabel = mainContainer.AddControl<dfLabel>();
      expertGoalLabel.IsInteractive = false;
      expertGoalLabel.Atlas = uIAtlas;
      expertGoalLabel.Font = goalPrefixLabelFont;
      expertGoalLabel.AllowSignalEvents = false;
      expertGoalLabel.AutoSize = true;
      expertGoalLabel.Color = new Color32(255, 246, 110, 255);
      expertGoalLabel.DisabledColor = new Color32(255, 246, 110, 255);
      expertGoalLabel.Outline = true;
      expertGoalLabel.OutlineSize = 2;
      expertGoalLabel.OutlineColor = new Color32(255, 93, 150, 255);
      expertGoalLabel.name = "expertGoalLabel";
      expertGoalLabel.IsVisible = false;
      expertGoalLabel.RelativePosition = new Vector3(355, 170, 0.0f);
      
      var challengeLabel = mainContainer.AddControl<dfLabel>();
      challengeLabel.IsInteractive = false;
      challengeLabel.Atlas = uIAtlas;
      challengeLabel.Font = goalPrefixLabelFont;
      challengeLabel.AllowSignalEvents = false;
      // Unlike the other labels this one has a fixed width and auto height, so long localized text
      // wraps and stays centred inside its oval.
      challengeLabel.AutoSize = false;
      challengeLabel.Color = new Color32(255, 255, 255, 255);
      challengeLabel.DisabledColor = new Color32(255, 255, 255, 255);
      challengeLabel.Outline = false;
      challengeLabel.OutlineSize = 2;
      challengeLabel.OutlineColor = new Color32(255, 93, 150, 255);
      challengeLabel.name = "challengeLabel";
      challengeLabel.Width = 230;
      challengeLabel.AutoHeight = true;
      challengeLabel.TextAlignment = TextAlignment.Center;
      challengeLabel.IsVisible = false;
      challengeLabel.RelativePosition = new Vector3(320, 230, 0.0f);
      
      var presentBurstEffect = mainContainer.AddControl<dfSprite>();
      presentBurstEffect.IsInteractive = false;
      presentBurstEffect.Atlas = uIAtlas;
      presentBurstEffect.AllowSignalEvents = false;
      presentBurstEffect.name = "presentBurstEffect";
      presentBurstEffect.SpriteName = "effect-burst";
      presentBurstEffect.IsVisible = false;
      presentBurstEffect.RelativePosition = new Vector3((mainContainer.Width - presentBurstEffect.Width) / 2, 325, 0.0f);
      // The 3.5 scale goes on the transform, while the centring above uses the unscaled width.
      presentBurstEffect.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
      
      var presentBadge = mainContainer.AddControl<dfSprite>();
      presentBadge.IsInteractive = false;
      presentBadge.Atlas = uIAtlas;
      presentBadge.AllowSignalEvents = false;
      presentBadge.name = "presentBadge";
      presentBadge.SpriteName = "present-badge";
      presentBadge.IsVisible = false;
      presentBadge.RelativePosition = new Vector3((mainContainer.Width - presentBadge.Width) / 2, 300, 0.0f);
      
      var presentEmptyBadge = mainContainer.AddControl<dfSprite>();
      presentEmptyBadge.IsInteractive = false;
      presentEmptyBadge.Atlas = uIAtlas;
      presentEmptyBadge.AllowSignalEvents = false;
      presentEmptyBadge.name = "presentEmptyBadge";
      presentEmptyBadge.SpriteName = "present-badge-empty";
      presentEmptyBadge.IsVisible = false;
      presentEmptyBadge.RelativePosition = new Vector3((mainContainer.Width - presentEmptyBadge.Width) / 2, 305, 0.0f);
      
      var presentBadgeClaimed = mainContainer.AddControl<dfSprite>();
      presentBadgeClaimed.IsInteractive = false;
      presentBadgeClaimed.Atlas = uIAtlas;
      presentBadgeClaimed.AllowSignalEvents = false;
      presentBadgeClaimed.name = "presentBadgeClaimed";
      presentBadgeClaimed.SpriteName = "present-badge-claimed";
      presentBadgeClaimed.IsVisible = false;
      // The claimed marker is offset 4 right and lower than the badges so it overlays the empty
      // badge, both being visible once claimed.
      presentBadgeClaimed.RelativePosition = new Vector3((mainContainer.Width - presentBadgeClaimed.Width) / 2 + 4, 337, 0.0f);
      
      var continueButton = mainContainer.AddControl<UIButton>();
      continueButton.Atlas = uIAtlas;
      continueButton.Font = goalPrefixLabelFont;
      continueButton.AllowSignalEvents = false;
      continueButton.BackgroundSprite = "button-skin-up-large";
      continueButton.PressedSprite = "button-skin-down-large";
      continueButton.IconSprite = "icon-play-large";
      continueButton.IconOffset = new Vector2(22, 20);
      continueButton.name = "continueButton";
      // Subtracting -26 adds 26, so the button hangs 26 below the container's bottom edge.
      // replayFailedDayButton uses the same spot.
      continueButton.RelativePosition = new Vector3((mainContainer.Width - continueButton.Width) / 2, mainContainer.Height - continueButton.Height - -26, 0.0f);
      
      var replayFailedDayButton = mainContainer.AddControl<UIButton>();
      replayFailedDayButton.Atlas = uIAtlas;
      replayFailedDayButton.Font = goalPrefixLabelFont;
      replayFailedDayButton.AllowSignalEvents = false;
      replayFailedDayButton.BackgroundSprite = "button-skin-up-large";
      replayFailedDayButton.PressedSprite = "button-skin-down-large";
      replayFailedDayButton.IconSprite = "icon-restore-large";
      replayFailedDayButton.IconOffset = new Vector2(21, 18);
      replayFailedDayButton.name = "replayFailedDayButton";
      replayFailedDayButton.RelativePosition = new Vector3((mainContainer.Width - replayFailedDayButton.Width) / 2, mainContainer.Height - replayFailedDayButton.Height - -26, 0.0f);
      
      var replayButton = mainContainer.AddControl<UITextButton>();
      replayButton.Atlas = uIAtlas;
      replayButton.Font = goalPrefixLabelFont;
      replayButton.AllowSignalEvents = false;
      replayButton.TextColor = new Color32(255, 246, 110, 255);
      replayButton.TextOutline = true;
      replayButton.TextOutlineSize = 2;
      replayButton.TextOutlineColor = new Color32(255, 93, 150, 255);
      replayButton.BackgroundSprite = "button-oval-skin-up";
      replayButton.PressedSprite = "button-oval-skin-down";
      replayButton.Padding = new RectOffset(30, 30, 4, 0);
      replayButton.name = "replayButton";
      replayButton.Text = LocalizationManager.Instance.GetString("REPLAY");
      // replayButton and upgradeButton share x -10 and the same height offset, and Setup shows
      // only one of them.
      replayButton.RelativePosition = new Vector3(-10, mainContainer.Height - replayButton.Height - -20, 0.0f);
      
      var upgradeButton = mainContainer.AddControl<UITextButton>();
      upgradeButton.Atlas = uIAtlas;
      upgradeButton.Font = goalPrefixLabelFont;
      upgradeButton.AllowSignalEvents = false;
      upgradeButton.TextColor = new Color32(255, 246, 110, 255);
      upgradeButton.TextOutline = true;
      upgradeButton.TextOutlineSize = 2;
      upgradeButton.TextOutlineColor = new Color32(255, 93, 150, 255);
      upgradeButton.BackgroundSprite = "button-oval-skin-up";
      upgradeButton.PressedSprite = "button-oval-skin-down";
      upgradeButton.Padding = new RectOffset(30, 30, 4, 0);
      upgradeButton.name = "upgradeButton";
      upgradeButton.Text = LocalizationManager.Instance.GetString("UPGRADE");
      upgradeButton.RelativePosition = new Vector3(-10, mainContainer.Height - upgradeButton.Height - -20, 0.0f);
      
      var calendarButton = mainContainer.AddControl<UITextButton>();
      calendarButton.Atlas = uIAtlas;
      calendarButton.Font = goalPrefixLabelFont;
      calendarButton.AllowSignalEvents = false;
      calendarButton.TextColor = new Color32(255, 246, 110, 255);
      calendarButton.TextOutline = true;
      calendarButton.TextOutlineSize = 2;
      calendarButton.TextOutlineColor = new Color32(255, 93, 150, 255);
      calendarButton.BackgroundSprite = "button-oval-skin-up";
      calendarButton.PressedSprite = "button-oval-skin-down";
      calendarButton.Padding = new RectOffset(30, 30, 4, 0);
      calendarButton.name = "calendarButton";
      calendarButton.Text = LocalizationManager.Instance.GetString("CALENDAR");
      // Right-aligned with its right edge 10 past the container; this button is visible on every
      // outcome.
      calendarButton.RelativePosition = new Vector3(mainContainer.Width - calendarButton.Width - -10, mainContainer.Height - calendarButton.Height - -20, 0.0f);
      
      var shareTwitterButton = mainContainer.AddControl<UITextIconButton>();
      shareTwitterButton.Atlas = uIAtlas;
      shareTwitterButton.Font = goalPrefixLabelFont;
      shareTwitterButton.AllowSignalEvents = false;
      shareTwitterButton.TextColor = new Color32(255, 246, 110, 255);
      shareTwitterButton.TextOutline = true;
      shareTwitterButton.TextOutlineSize = 2;
      shareTwitterButton.TextOutlineColor = new Color32(255, 93, 150, 255);
      // The share buttons swap the up and down skins relative to the other oval buttons. Their
      // "Share" text is a literal, not a localized string.
      shareTwitterButton.BackgroundSprite = "button-oval-skin-down";
      shareTwitterButton.PressedSprite = "button-oval-skin-up";
      shareTwitterButton.Padding = new RectOffset(30, 10, 4, 0);
      shareTwitterButton.name = "shareTwitterButton";
      shareTwitterButton.Text = "Share";
      shareTwitterButton.IconSprite = "icon-twitter-2";
      shareTwitterButton.IconOffset = new Vector2(0, -3);
      shareTwitterButton.IsVisible = false;
      // The two share buttons sit 210 left and right of centre at y 330, beside the present, and
      // only MakeReady reveals them.
      shareTwitterButton.RelativePosition = new Vector3((mainContainer.Width - shareTwitterButton.Width) / 2 + -210, 330, 0.0f);
      
      var shareFacebookButton = mainContainer.AddControl<UITextIconButton>();
      shareFacebookButton.Atlas = uIAtlas;
      shareFacebookButton.Font = goalPrefixLabelFont;
      shareFacebookButton.AllowSignalEvents = false;
      shareFacebookButton.TextColor = new Color32(255, 246, 110, 255);
      shareFacebookButton.TextOutline = true;
      shareFacebookButton.TextOutlineSize = 2;
      shareFacebookButton.TextOutlineColor = new Color32(255, 93, 150, 255);
      shareFacebookButton.BackgroundSprite = "button-oval-skin-down";
      shareFacebookButton.PressedSprite = "button-oval-skin-up";
      shareFacebookButton.Padding = new RectOffset(30, 10, 4, 0);
      shareFacebookButton.name = "shareFacebookButton";
      shareFacebookButton.Text = "Share";
      shareFacebookButton.IconSprite = "icon-facebook-2";
      shareFacebookButton.IconOffset = new Vector2(0, -3);
      shareFacebookButton.IsVisible = false;
      shareFacebookButton.RelativePosition = new Vector3((mainContainer.Width - shareFacebookButton.Width) / 2 + 210, 330, 0.0f);
      
      // Setup's Find calls in the constructor run after this assignment.
      Root = dayResultPopup;
    }
  }
}
