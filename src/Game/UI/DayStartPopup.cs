/*
 * Runs the popup shown before a day starts. The player fills three paid booster slots or gets a
 * daily free one, pays crystals, and then either starts playing or goes to upgrades. On opening it
 * chains reward, rewarded-video and hint popups, and each close callback calls ShowPopups again
 * until none of them apply. Booster choices live in the inherited selectedBoosterIds array
 * (indexes 0 to 2) and are copied into UserProfile as they change. SetupBoosterSlot redraws one
 * slot from that array and BoostersTotalCrystalPrice sums it. The control tree is built in code by
 * __InitializeControl_Universal, and every name passed to Find or matched in ProcessClick refers
 * to a control name set there.
 */
using System;
using Configs;
using Game.Core;
using Holoville.HOTween.Core;
using UI;
using UnityEngine;
using Localization;
using Assets;
using Utils;
using Holoville.HOTween;
using Saves;
using Sounds;
using Interstitials;

namespace Game.UI
{
    [UILayout("day_start_popup")]
    public class DayStartPopup : DayStartPopupBase
    {
        /// <summary>
        /// Identifies a slot on screen. Slot_0 to Slot_2 are the paid slots. Slot_Free takes
        /// Slot_1's place and shares its array index (see GetSlotIndex), so the two are never
        /// visible at the same time.
        /// </summary>
        private enum SlotType
        {
            Slot_0,
            Slot_1,
            Slot_2,
            Slot_Free
        }

        #region Fields

        /// <summary>
        /// Shows BoostersTotalCrystalPrice. Every path that changes selectedBoosterIds rewrites
        /// this label right after the change.
        /// </summary>
        private dfLabel totalCostLabel;
        /// <summary>
        /// The description label and its clipping container always go to ScrollLabel together,
        /// after any selection or tap on a filled icon.
        /// </summary>
        private dfLabel boosterDescriptionLabel;
        private dfControl boosterDescriptionContainer;

        /// <summary>
        /// Set by ShowHints when the forced shop hint is displayed. From then on ProcessClick turns
        /// both play and upgrade clicks into UpgradeResult.
        /// </summary>
        private bool isShopForced;
        /// <summary>
        /// Set true only by AddDailyBoosterReward, so ShowHints sees it only when the free booster
        /// was granted while this popup was open. The local variable of the same name in
        /// SetupBoosters does not touch this field.
        /// </summary>
        private bool hasFreeBooster;
        /// <summary>
        /// Supplies ForcedShopHint to ShowHints. That is the only use of the location in this
        /// class.
        /// </summary>
        private LocationLogic locationLogic;
        #endregion

        /// <summary>
        /// Kept as a field because the challenge hint button and hint panel are positioned from its
        /// x coordinate after it has been laid out.
        /// </summary>
        private dfLabel challengePrefixLabel;

        #region Public methods

        /// <summary>
        /// Stores the location only. No control exists or is touched at this point.
        /// </summary>
        public DayStartPopup(LocationLogic locationLogic)
        {
            this.locationLogic = locationLogic;
        }

        #endregion

        #region Control init

        /// <summary>
        /// Fixed rotation order for the daily free pick and for arrow navigation.
        /// AddDailyBoosterReward and GetAvailableBoosterId both walk this array by index and wrap
        /// at its ends. The entries are config paths given to ConfigFactory, so reordering them
        /// changes which booster comes next, and removing one drops it from both choices.
        /// </summary>
        private static readonly string[] AvailableBoosterIds = new string[]
        {
            "Configs/Boosters/speed_skater",
            "Configs/Boosters/cash_picker",
            "Configs/Boosters/four_dishes",
            "Configs/Boosters/plus_customers",
            "Configs/Boosters/super_cook",
            "Configs/Boosters/plus_time",
            "Configs/Boosters/speed_eater",
            "Configs/Boosters/cheers"
        };

        /// <summary>
        /// Caches the labels that the event code rewrites and fills the slots from the profile.
        /// Only then does it write the total, because BoostersTotalCrystalPrice reads
        /// selectedBoosterIds, which SetupBoosters fills.
        /// </summary>
        protected override void Setup()
        {
            base.Setup();

            totalCostLabel = Find<dfLabel>("totalCostLabel");
            boosterDescriptionLabel = Find<dfLabel>("boosterDescriptionLabel");
            boosterDescriptionContainer = Find("boosterDescriptionContainer");

            SetupBoosters();
            totalCostLabel.Text = BoostersTotalCrystalPrice.ToString();

            // Paired with UnsubscribeFromFundsChange in OnClosed. The store and payment paths
            // below switch IsFundsChangeSuspended on and off around this subscription.
            SubscribeToFundsChange(null, Find<dfLabel>("crystalAmountLabel"));
        }

        #endregion

        #region Event processing

        /// <summary>
        /// Opening starts the popup chain and does nothing else.
        /// </summary>
        protected override void OnOpened()
        {
            ShowPopups();
        }

        /// <summary>
        /// Shows at most one pending popup and returns. Each popup's close callback calls
        /// ShowPopups again, so the checks re-run in the same order, daily booster first and then
        /// rewarded video. ShowHints is reached only when neither applies. Because the checks
        /// repeat after every close, the order of the if blocks sets the priority.
        /// </summary>
        private void ShowPopups()
        {
            // CheckDailyBooster and CheckRewardedVideo are asked again on every pass, and the
            // chain moves on only when both return false.
            if (InterstitialManager.Instance.CheckDailyBooster())
            {
                // The free booster is applied only after the reward popup closes, so the slot
                // change, star burst and sound happen once that popup is gone.
                AddChild(new RewardPopup()).SetCloseCallback(result =>
                {
                    AddDailyBoosterReward();
                    ShowPopups();
                });
                return;
            }

            if (InterstitialManager.Instance.CheckRewardedVideo())
            {
                AddChild(new RewardedVideoPopup()).SetCloseCallback(result =>
                {
                    // Only the watch result starts the ad. The chain then resumes from
                    // OnRewardedVideoCompleted rather than here, so ShowPopups is not queued
                    // twice.
                    if (result == RewardedVideoPopup.WatchRewardedVideoResult)
                    {
                        Utils.UnityAdsUtil.ShowRewardedVideo(OnRewardedVideoCompleted);

                    }
                    else
                    {
                        // Declining skips the ad and re-runs the checks.
                        ShowPopups();
                    }
                });
                return;
            }

            ShowHints();
        }

        /// <summary>
        /// Callback from the ad. Success opens a reward popup for the crystal_pack_2 config, and
        /// failure shows a message popup. Both re-enter ShowPopups on close, so the chain always
        /// continues whatever the ad did.
        /// </summary>
        private void OnRewardedVideoCompleted(bool success)
        {
            if (success)
            {
                AddChild(new RewardPopup("Configs/Rewards/crystal_pack_2")).SetCloseCallback(result =>
                {
                    ShowPopups();
                });
            }
            else
            {
                // A fixed literal, not passed through LocalizationManager like the layout texts.
                string message = "Sorry, cannot show ads right now, please try again later!";
                AddChild(new UIMessagePopup(message, UIMessagePopup.MessageButtons.OK)).SetCloseCallback(result =>
                {
                    ShowPopups();
                });
            }
        }

        /// <summary>
        /// Shows at most one hint per call, in priority order: the forced shop hint, then the
        /// free-booster hint, then the booster-picking hint. The last two set their profile flag
        /// before showing the bubble, so once the flag is set, later openings that read the same
        /// profile skip that hint.
        /// </summary>
        private void ShowHints()
        {
            if (locationLogic.ForcedShopHint != null && locationLogic.ForcedShopHint.CanShowHint)
            {
                AddChild(new HintBubble("Visit the shop to upgrade your diner!", Find("upgradeButton")));
                // Stays set for the rest of this popup, so a play click goes to the shop instead
                // of starting the day.
                isShopForced = true;
            }
            else if (hasFreeBooster && !UserProfile.Current.GetBool("isDailyBoosterHintShown"))
            {
                UserProfile.Current.SetBool("isDailyBoosterHintShown", true);
                // Anchored to the free slot's icon, which AddDailyBoosterReward has just made
                // visible.
                AddChild(new HintBubble("This is your FREE booster. You'll get one every day!", Find("boosterIcon_Free")));
            }
            else if (!UserProfile.Current.GetBool("isPickBoosterHintShown"))
            {
                UserProfile.Current.SetBool("isPickBoosterHintShown", true);
                // Anchored to slot 0's icon.
                AddChild(new HintBubble("You can pick boosters here to up your game!", Find("boosterIcon_0")));
            }
        }

        /// <summary>
        /// Picks the free booster by walking AvailableBoosterIds from the previous free pick. It
        /// skips ids held by slot 0 or slot 2 and the previous pick itself, then writes the result
        /// into index 1 and into both profile fields. Example: the previous pick is plus_customers
        /// (index 3) and slot 2 holds super_cook (index 4). Index 3 is the previous pick and index
        /// 4 is taken, so plus_time (index 5) is chosen.
        /// </summary>
        private void AddDailyBoosterReward()
        {
            string previousBoosterId = UserProfile.Current.PreviousBoosterId_Free;
            // An empty previous id starts the walk at index 0. An id not in the list gives -1,
            // which the loop resets to 0.
            int index = string.IsNullOrEmpty(previousBoosterId) ? 0 : Array.IndexOf(AvailableBoosterIds, previousBoosterId);
            string newBoosterId;
            // With eight entries and at most three excluded ids, a match turns up within one pass,
            // so the loop ends. Starting on the previous pick's own index means that entry is
            // rejected first, so the search really begins one step later. After cheers (index 7)
            // the index becomes 8 and wraps to 0.
            while (true)
            {
                if (index < 0 || index >= AvailableBoosterIds.Length)
                {
                    index = 0;
                }
                newBoosterId = AvailableBoosterIds[index];
                // Index 1 is not checked because it is the position being filled.
                if (newBoosterId != selectedBoosterIds[0] && newBoosterId != selectedBoosterIds[2] && newBoosterId != previousBoosterId)
                {
                    // Overwrites whatever slot 1 held in the array, while UserProfile.BoosterId_1
                    // keeps its value. BoosterId_Free must be set before BoostersTotalCrystalPrice
                    // runs below, because that field is what keeps this booster out of the cost.
                    selectedBoosterIds[1] = UserProfile.Current.BoosterId_Free = UserProfile.Current.PreviousBoosterId_Free = newBoosterId;
                    break;
                }
                index++;
            }

            // Slot 1 and the free slot are built at the same position, so one is hidden as the
            // other is shown.
            Find("boosterSlot_1").IsVisible = false;
            Find("boosterSlot_Free").IsVisible = true;

            SetupBoosterSlot(SlotType.Slot_Free);

            // Shows the new free booster's description at once, the same way a tap on its icon
            // does.
            BoosterConfig config = ConfigFactory.Instance.GetConfig<BoosterConfig>(selectedBoosterIds[1]);
            boosterDescriptionLabel.Text = LocalizationManager.String(config.Description);
            ScrollLabel(boosterDescriptionLabel, boosterDescriptionContainer);

            // The burst uses the extra-large particle count from the app's quality options.
            CreateStarBurst(Find("boosterSlot_Free"), dfPivotPoint.MiddleCenter, App.AppQualityOptions.XLargeStarBurstParticleCount);
            SoundManager.Instance.PlayFx("SoundFx/booster_activated", false);

            // The total drops here if slot 1 held a paid booster, since the free booster replaces
            // it and is excluded from the sum.
            totalCostLabel.Text = BoostersTotalCrystalPrice.ToString();
            hasFreeBooster = true;
        }

        /// <summary>
        /// Loads the four profile ids into the array. When a free booster is stored it takes index
        /// 1, and BoosterId_1 is not shown, though it stays in the profile. Otherwise slot 1 shows
        /// BoosterId_1. The visibility of slot 1 and of the free slot is set here, so panels at the
        /// same position are never both shown.
        /// </summary>
        private void SetupBoosters()
        {
            string freeBoosterId = UserProfile.Current.BoosterId_Free;
            string boosterId_0 = UserProfile.Current.BoosterId_0;
            string boosterId_1 = UserProfile.Current.BoosterId_1;
            string boosterId_2 = UserProfile.Current.BoosterId_2;

            // A local that shadows the field; the field stays false here.
            bool hasFreeBooster = !string.IsNullOrEmpty(freeBoosterId);
            Find("boosterSlot_1").IsVisible = !hasFreeBooster;
            Find("boosterSlot_Free").IsVisible = hasFreeBooster;

            if (hasFreeBooster)
            {
                selectedBoosterIds[0] = boosterId_0;
                selectedBoosterIds[1] = freeBoosterId;
                selectedBoosterIds[2] = boosterId_2;
                SetupBoosterSlot(SlotType.Slot_Free);
            }
            else
            {
                selectedBoosterIds[0] = boosterId_0;
                selectedBoosterIds[1] = boosterId_1;
                selectedBoosterIds[2] = boosterId_2;
                SetupBoosterSlot(SlotType.Slot_1);
            }

            // Slots 0 and 2 are drawn the same way in both branches.
            SetupBoosterSlot(SlotType.Slot_0);
            SetupBoosterSlot(SlotType.Slot_2);
        }

        /// <summary>
        /// Redraws one slot from selectedBoosterIds. The free slot maps only an icon name, so its
        /// other control variables stay null and every use of them below is guarded. As a result it
        /// gets only the icon and the scale bump.
        /// </summary>
        private void SetupBoosterSlot(SlotType slotType)
        {
            string iconName = null;
            string costLabelName = null;
            string cancelName = null;
            string chooseLabelName = null;
            string boosterLabelName = null;

            switch (slotType)
            {
                case SlotType.Slot_0:
                    iconName = "boosterIcon_0";
                    costLabelName = "boosterCostLabel_0";
                    cancelName = "boosterCancel_0";
                    chooseLabelName = "boosterLabel_0";
                    boosterLabelName = "boosterInfoLabel_0";
                    break;
                case SlotType.Slot_1:
                    iconName = "boosterIcon_1";
                    costLabelName = "boosterCostLabel_1";
                    cancelName = "boosterCancel_1";
                    chooseLabelName = "boosterLabel_1";
                    boosterLabelName = "boosterInfoLabel_1";
                    break;
                case SlotType.Slot_2:
                    iconName = "boosterIcon_2";
                    costLabelName = "boosterCostLabel_2";
                    cancelName = "boosterCancel_2";
                    chooseLabelName = "boosterLabel_2";
                    boosterLabelName = "boosterInfoLabel_2";
                    break;
                case SlotType.Slot_Free:
                    iconName = "boosterIcon_Free";
                    break;
            }

            dfTextureSprite icon = Find<dfTextureSprite>(iconName);
            // A null name skips the lookup, so the free slot never searches for controls it does
            // not have.
            UIIconicLabel costLabel = costLabelName == null ? null : Find<UIIconicLabel>(costLabelName);
            dfControl cancel = cancelName == null ? null : Find(cancelName);
            dfControl chooseLabel = chooseLabelName == null ? null : Find(chooseLabelName);
            dfLabel boosterLabel = boosterLabelName == null ? null : Find<dfLabel>(boosterLabelName);

            // Releases the texture the icon held before. Each GetAsset below is therefore matched
            // by an UnloadAsset the next time this slot is redrawn.
            Texture previousTexture = icon.Texture;
            if (previousTexture != null)
            {
                icon.Texture = null;
                ResourceCache.UnloadAsset(previousTexture);
            }

            // Slot_Free reads index 1, the same entry as Slot_1.
            string boosterId = selectedBoosterIds[GetSlotIndex(slotType)];

            // Empty slot: the choose prompt is shown and the price, info label and cancel button
            // are hidden.
            if (string.IsNullOrEmpty(boosterId))
            {
                icon.Texture = null;
                if (costLabel != null)
                {
                    costLabel.IsVisible = false;
                }
                if (chooseLabel != null)
                {
                    chooseLabel.IsVisible = true;
                }
                if (cancel != null)
                {
                    cancel.IsVisible = false;
                }
                if (boosterLabel != null)
                {
                    boosterLabel.IsVisible = false;
                }
            }
            else
            {
                BoosterConfig config = ConfigFactory.Instance.GetConfig<BoosterConfig>(boosterId);
                // The asset is cast with as, so an asset that is not a Texture leaves the icon
                // empty instead of throwing.
                icon.Texture = ResourceCache.GetAsset(config.IconTextureId) as Texture;
                // Every paid slot names both costLabel and boosterLabel, and the free slot names
                // neither, so boosterLabel is non-null whenever this block runs.
                if (costLabel != null)
                {
                    int overridenCrystalPrice = this.GetOverridenCrystalPrice(boosterId);
                    // A price of zero or less shows the localized FREE text instead of a number.
                    // Example: a config price of 0 hides the cost label and shows FREE, while a
                    // price of 3 shows 3 next to the small crystal icon.
                    if (overridenCrystalPrice > 0)
                    {
                        costLabel.IsVisible = true;
                        costLabel.Text = overridenCrystalPrice.ToString();
                        boosterLabel.IsVisible = false;
                    }
                    else
                    {
                        costLabel.IsVisible = false;
                        boosterLabel.IsVisible = true;
                        boosterLabel.Text = LocalizationManager.String("FREE");
                    }
                }
                if (chooseLabel != null)
                {
                    // Filled slot: the choose prompt is hidden and cancel is offered.
                    chooseLabel.IsVisible = false;
                }
                if (cancel != null)
                {
                    cancel.IsVisible = true;
                }
                // Applied on every redraw that sets a booster, including the first fill from
                // SetupBoosters.
                this.ScaleBumpControl(icon);
            }
        }

        /// <summary>
        /// Sums the config CrystalPrice of each selected id, skipping empty entries and any entry
        /// equal to the profile's current free booster. Example: slot 0 priced 4, index 1 holding
        /// today's free booster and slot 2 empty give 4. It is recomputed on every read, so it
        /// always reflects the array and the profile at that moment.
        /// </summary>
        public int BoostersTotalCrystalPrice
        {
            get
            {
                string currentFreeBoosterId = UserProfile.Current.BoosterId_Free;
                int price = 0;
                for (int i = 0; i < this.selectedBoosterIds.Length; i++)
                {
                    bool flag = string.IsNullOrEmpty(this.selectedBoosterIds[i]) || this.selectedBoosterIds[i] == currentFreeBoosterId;
                    if (!flag)
                    {
                        price += this.GetOverridenCrystalPrice(this.selectedBoosterIds[i]);
                    }
                }
                return price;
            }
        }

        /// <summary>
        /// Returns the config price unchanged; nothing else is applied here.
        /// </summary>
        private int GetOverridenCrystalPrice(string boosterId)
        {
            BoosterConfig config = ConfigFactory.Instance.GetConfig<BoosterConfig>(boosterId);
            return config.CrystalPrice;
        }

        /// <summary>
        /// Returns the next id, in the given direction, that no slot currently holds. Example: slot
        /// 0 holds plus_customers (3) and slot 2 holds super_cook (4). Moving forward from slot 0
        /// rejects 3 (slot 0 itself holds it) and 4, and returns plus_time (5). Moving backward
        /// from index 0 wraps to the last entry.
        /// </summary>
        private string GetAvailableBoosterId(string boosterId, bool forward)
        {
            // An empty id, or one not in AvailableBoosterIds, is treated as having no current
            // selection.
            int index = string.IsNullOrEmpty(boosterId) ? -1 : Array.IndexOf(AvailableBoosterIds, boosterId);

            if (index == -1)
            {
                // With no current selection it takes the first entry, scanning from the start
                // whatever the direction, that no slot holds.
                for (int i = 0; i < AvailableBoosterIds.Length; i++)
                {
                    if (Array.IndexOf(selectedBoosterIds, AvailableBoosterIds[i]) == -1)
                    {
                        return AvailableBoosterIds[i];
                    }
                }
            }

            // Forward steps through higher indexes and backward through lower ones.
            int step = forward ? 1 : -1;
            string newBoosterId;

            // The current id is itself in selectedBoosterIds, so the first pass always steps away
            // from it.
            while (true)
            {
                string candidate = AvailableBoosterIds[index];
                if (Array.IndexOf(selectedBoosterIds, candidate) == -1)
                {
                    newBoosterId = candidate;
                    break;
                }
                else
                {
                    index += step;
                    // Wraps both ways, so the arrows cycle through the list without end.
                    if (index < 0)
                    {
                        index = AvailableBoosterIds.Length - 1;
                    }
                    else if (index >= AvailableBoosterIds.Length)
                    {
                        index = 0;
                    }
                }
            }

            return newBoosterId;
        }

        /// <summary>
        /// Convenience form: with a null id it returns the first unselected entry from the start of
        /// the list.
        /// </summary>
        private string GetAvailableBoosterId()
        {
            return GetAvailableBoosterId(null, false);
        }

        /// <summary>
        /// Dispatches clicks by control name. Every name here must match one given in
        /// __InitializeControl_Universal.
        /// </summary>
        protected override void ProcessClick(dfControl source)
        {
            // While the shop hint is forced, play behaves like upgrade. Any other click falls
            // through to the switch as usual.
            if (isShopForced)
            {
                if (source.name == "playButton" || source.name == "upgradeButton")
                {
                    Close(DayStartPopupBase.UpgradeResult);
                    return;
                }
            }

            switch (source.name)
            {
                case "playButton":
                    // There are three outcomes. If crystals are short, the purchase panel is
                    // bumped and the store is offered. A zero total starts the day at once,
                    // without the deduction animation. Otherwise the total is deducted with the
                    // animated counter, which starts playing when it finishes.
                    if (BoostersTotalCrystalPrice > UserProfile.Current.CrystalAmount)
                    {
                        ScaleBumpControl(Find("purchaseCrystalsControl"));
                        ShowNotEnoughCrystalsMessage(OnNotEnoughCrystalsClosed);
                    }
                    else if (BoostersTotalCrystalPrice == 0)
                    {
                        StartPlaying();
                    }
                    else
                    {
                        StartCrystalsDecreaseEffect();
                    }
                    break;

                case "upgradeButton":
                    Close(DayStartPopupBase.UpgradeResult);
                    break;

                // Both the sliced sprite and the plus button inside purchaseCrystalsControl have
                // this name, so a click on either opens the store. Funds updates stay suspended
                // until OnChildClosed sees the StorePopup close.
                case "purchaseCrystalsButton":
                    IsFundsChangeSuspended = true;
                    AddChild(new StorePopup("Configs/StoreItems/crystal_pack_0"));
                    break;

                // A slot icon either fills an empty slot or shows the booster's description (see
                // NavigateBoosterOrShowDescription).
                case "boosterIcon_0":
                    NavigateBoosterOrShowDescription(SlotType.Slot_0);
                    break;

                case "boosterIcon_1":
                    NavigateBoosterOrShowDescription(SlotType.Slot_1);
                    break;

                case "boosterIcon_2":
                    NavigateBoosterOrShowDescription(SlotType.Slot_2);
                    break;

                // The free slot has no arrows or cancel button, so a tap only shows its
                // description. Its id sits at index 1.
                case "boosterIcon_Free":
                    {
                        string boosterId = selectedBoosterIds[GetSlotIndex(SlotType.Slot_Free)];
                        BoosterConfig config = ConfigFactory.Instance.GetConfig<BoosterConfig>(boosterId);
                        boosterDescriptionLabel.Text = LocalizationManager.String(config.Description);
                        ScrollLabel(boosterDescriptionLabel, boosterDescriptionContainer);
                    }
                    break;

                // Arrow clicks move the slot through AvailableBoosterIds, skipping ids held by
                // other slots.
                case "boosterSelectRight_0":
                    NavigateBooster(SlotType.Slot_0, true);
                    break;

                case "boosterSelectRight_1":
                    NavigateBooster(SlotType.Slot_1, true);
                    break;

                case "boosterSelectRight_2":
                    NavigateBooster(SlotType.Slot_2, true);
                    break;

                case "boosterSelectLeft_0":
                    NavigateBooster(SlotType.Slot_0, false);
                    break;

                case "boosterSelectLeft_1":
                    NavigateBooster(SlotType.Slot_1, false);
                    break;

                case "boosterSelectLeft_2":
                    NavigateBooster(SlotType.Slot_2, false);
                    break;

                // Cancel buttons exist only on the paid slots.
                case "boosterCancel_0":
                    CancelBooster(SlotType.Slot_0);
                    break;

                case "boosterCancel_1":
                    CancelBooster(SlotType.Slot_1);
                    break;

                case "boosterCancel_2":
                    CancelBooster(SlotType.Slot_2);
                    break;

            }
        }

        /// <summary>
        /// Deducts the whole total from the profile at once, then tweens the displayed counter down
        /// to the new balance over one second.
        /// </summary>
        private void StartCrystalsDecreaseEffect()
        {
            // The view is disabled and funds updates are suspended before the balance changes.
            IsEnabled = false;
            IsFundsChangeSuspended = true;
            // Lowered before the tween starts, so the profile already holds the final amount while
            // the counter is still moving.
            UserProfile.Current.CrystalAmount -= BoostersTotalCrystalPrice;

            // HOTween finds CrystalAmountCounter2 by name, so renaming that property breaks the
            // tween. Linear easing moves the counter at a constant rate. AutoKill disposes of the
            // tween once it completes, and OnCrystalCountCompleted runs at that point.
            TweenParms parms = new TweenParms()
                .Prop("CrystalAmountCounter2", UserProfile.Current.CrystalAmount)
                .Ease(EaseType.Linear)
                .OnComplete(OnCrystalCountCompleted)
                .AutoKill(true);

            HOTween.To(this, 1.0f, parms);
        }

        /// <summary>
        /// The tween writes to this property. Each set plays the decrease sound and passes the
        /// value to the inherited CrystalAmountCounter, so the sound is requested on every tween
        /// update, not just once.
        /// </summary>
        public float CrystalAmountCounter2
        {
            get
            {
                return CrystalAmountCounter;
            }
            set
            {
                SoundManager.Instance.PlayFxSingle("SoundFx/decrease_value");
                CrystalAmountCounter = value;
            }
        }

        /// <summary>
        /// Bursts stars on the crystal label, then waits one second before StartPlaying closes the
        /// popup.
        /// </summary>
        private void OnCrystalCountCompleted()
        {
            CreateStarBurst(Find("crystalAmountLabel"), dfPivotPoint.MiddleCenter);
            DelayedInvocation.Invoke(StartPlaying, 1.0f);
        }

        /// <summary>
        /// Uses up the free booster by clearing BoosterId_Free, so a later opening has no free
        /// booster unless a new daily reward is granted. The paid slot ids stay in the profile. It
        /// then records the current day as started and closes with PlayResult.
        /// </summary>
        private void StartPlaying()
        {
            UserProfile.Current.BoosterId_Free = null;
            UserProfile.Current.LastStartedDayId = UserProfile.Current.DayId;
            Close(DayStartPopupBase.PlayResult);
        }

        /// <summary>
        /// Only the OK result opens the store. Any other result leaves the popup as it is.
        /// </summary>
        private void OnNotEnoughCrystalsClosed(global::UI.CloseResult result)
        {
            if (result == UIMessagePopup.OkResult)
            {
                IsFundsChangeSuspended = true;
                AddChild(new StorePopup("Configs/StoreItems/crystal_pack_0"));
            }
        }

        /// <summary>
        /// Any StorePopup that closes resumes funds updates, whichever path opened it. Other
        /// children, such as reward or hint popups, are ignored here.
        /// </summary>
        protected override void OnChildClosed(UIView child)
        {
            StorePopup storePopup = child as StorePopup;
            if (storePopup != null)
            {
                IsFundsChangeSuspended = false;
            }
        }

        /// <summary>
        /// An empty slot's icon acts like its right arrow, while a filled slot's icon shows that
        /// booster's description.
        /// </summary>
        private void NavigateBoosterOrShowDescription(SlotType slotType)
        {
            string boosterId = selectedBoosterIds[GetSlotIndex(slotType)];

            if (string.IsNullOrEmpty(boosterId))
            {
                NavigateBooster(slotType, true);
            }
            else
            {
                BoosterConfig config = ConfigFactory.Instance.GetConfig<BoosterConfig>(boosterId);
                boosterDescriptionLabel.Text = LocalizationManager.String(config.Description);
                ScrollLabel(boosterDescriptionLabel, boosterDescriptionContainer);
            }
        }

        /// <summary>
        /// Moves a slot to the next booster no slot holds, in the given direction. It then redraws
        /// the slot, the total and the description, and writes the choice to the profile. The array
        /// is updated before SetupBoosterSlot and BoostersTotalCrystalPrice read it.
        /// </summary>
        private void NavigateBooster(SlotType slotType, bool forward)
        {
            SoundManager.Instance.PlayFx("SoundFx/switch_boosters_day_start_screen", false);

            string boosterId = selectedBoosterIds[GetSlotIndex(slotType)];
            string newBoosterId = GetAvailableBoosterId(boosterId, forward);
            selectedBoosterIds[GetSlotIndex(slotType)] = newBoosterId;

            SetupBoosterSlot(slotType);

            totalCostLabel.Text = BoostersTotalCrystalPrice.ToString();

            // newBoosterId is always an entry of AvailableBoosterIds, since every return path of
            // GetAvailableBoosterId yields one, so the config lookup has a real id.
            BoosterConfig config = ConfigFactory.Instance.GetConfig<BoosterConfig>(newBoosterId);
            boosterDescriptionLabel.Text = LocalizationManager.String(config.Description);
            ScrollLabel(boosterDescriptionLabel, boosterDescriptionContainer);

            SelectBooster(slotType, newBoosterId);
        }

        /// <summary>
        /// Empties a slot and copies the null into the profile. The slot then shows the choose
        /// prompt and drops out of the total.
        /// </summary>
        private void CancelBooster(SlotType slotType)
        {
            selectedBoosterIds[GetSlotIndex(slotType)] = null;

            SetupBoosterSlot(slotType);

            totalCostLabel.Text = BoostersTotalCrystalPrice.ToString();

            // The description is cleared even if it belonged to a different slot.
            boosterDescriptionLabel.Text = string.Empty;
            ScrollLabel(boosterDescriptionLabel, boosterDescriptionContainer);

            SelectBooster(slotType, null);
        }

        /// <summary>
        /// Saves a paid slot's choice. Slot_Free has no case here, so only AddDailyBoosterReward
        /// writes the free booster to the profile.
        /// </summary>
        private void SelectBooster(SlotType slotType, string boosterId)
        {
            switch (slotType)
            {
                case SlotType.Slot_0:
                    UserProfile.Current.BoosterId_0 = boosterId;
                    break;
                case SlotType.Slot_1:
                    UserProfile.Current.BoosterId_1 = boosterId;
                    break;
                case SlotType.Slot_2:
                    UserProfile.Current.BoosterId_2 = boosterId;
                    break;
            }
        }

        /// <summary>
        /// Slot_0 maps to 0 and Slot_2 to 2. Slot_1 and Slot_Free both reach the final return and
        /// map to 1.
        /// </summary>
        private static int GetSlotIndex(SlotType slotType)
        {
            switch (slotType)
            {
                case SlotType.Slot_0:
                    return 0;
                case SlotType.Slot_2:
                    return 2;
            }

            return 1;
        }

        /// <summary>
        /// Releases the funds subscription made in Setup. If the control tree was built, it also
        /// hides and disables the root.
        /// </summary>
        protected override void OnClosed()
        {
            UnsubscribeFromFundsChange();

            if (Root != null)
            {
                Root.IsEnabled = Root.IsVisible = false;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Every supported classification uses the same layout builder. Any other value throws,
        /// with the classification in the message.
        /// </summary>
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

        /// <summary>
        /// Builds the whole control tree from the top down: a full-screen root with an overlay, an
        /// 800×550 main container, three paid slots plus the free slot, the goal, challenge and
        /// total rows, the crystal purchase panel, the upgrade and play buttons, and a hidden
        /// challenge hint. Positions are computed from the sizes of parents and siblings, so a
        /// control's size, or its auto-sized text, must be set before its RelativePosition. Root is
        /// assigned last.
        /// </summary>
        private void __InitializeControl_Universal()
        {
        // dfPanel
        var __DFPanel__cs__0 = UIManager.Instance.AddControl<dfPanel>();
        // Resources.Load returns an object cast to GameObject with as. If the asset is missing the
        // cast gives null and GetComponent throws a NullReferenceException. This one atlas is
        // shared by every control below.
        dfAtlas __atlas__cs__0 = (UnityEngine.Resources.Load("UI/UIAtlas") as UnityEngine.GameObject).GetComponent<dfAtlas>();
        __DFPanel__cs__0.Atlas = __atlas__cs__0;
        __DFPanel__cs__0.AllowSignalEvents = false;
        __DFPanel__cs__0.name = "dayStartPopup";
        // The root fills the classified screen; the * 100/100 factor leaves the size unchanged.
        __DFPanel__cs__0.Width = (float) AssetClassificationUtil.ClassifiedScreenWidth * 100/100;
        __DFPanel__cs__0.Height = (float) AssetClassificationUtil.ClassifiedScreenHeight * 100/100;
        __DFPanel__cs__0.RelativePosition = new UnityEngine.Vector3(0, 0, 0);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__0 = __DFPanel__cs__0.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__0.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__0.AllowSignalEvents = false;
        __DFSlicedSprite__cs__0.SpriteName = "background-3";
        __DFSlicedSprite__cs__0.name = "overlay";
        __DFSlicedSprite__cs__0.Width = __DFPanel__cs__0.Width * 100/100;
        __DFSlicedSprite__cs__0.Height = __DFPanel__cs__0.Height * 100/100;
        __DFSlicedSprite__cs__0.RelativePosition = new UnityEngine.Vector3(0, 0, 0);

        // dfPanel
        var __DFPanel__cs__1 = __DFPanel__cs__0.AddControl<dfPanel>();
        __DFPanel__cs__1.IsInteractive = false;
        __DFPanel__cs__1.Atlas = __atlas__cs__0;
        __DFPanel__cs__1.AllowSignalEvents = false;
        __DFPanel__cs__1.name = "mainContainer";
        __DFPanel__cs__1.Width = 800;
        __DFPanel__cs__1.Height = 550;
        __DFPanel__cs__1.Pivot = dfPivotPoint.MiddleCenter;
        // Centres the container and then moves it 15 down. Example: on a 1136×640 classified
        // screen, x = (1136 − 800) / 2 = 168 and y = (640 − 550) / 2 + 15 = 60.
        __DFPanel__cs__1.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__0.Width - __DFPanel__cs__1.Width) / 2, (__DFPanel__cs__0.Height - __DFPanel__cs__1.Height) / 2 + 15);

        // UIWindowBackground
        var __UIWindowBackground__cs__0 = __DFPanel__cs__1.AddControl<UIWindowBackground>();
        __UIWindowBackground__cs__0.IsInteractive = false;
        __UIWindowBackground__cs__0.Atlas = __atlas__cs__0;
        // Header font, loaded and cast the same way as the atlas.
        dfFontBase __font__cs__0 = (UnityEngine.Resources.Load("UI/WalibiHolland-38") as UnityEngine.GameObject).GetComponent<dfFontBase>();
        __UIWindowBackground__cs__0.Font = __font__cs__0;
        __UIWindowBackground__cs__0.AllowSignalEvents = false;
        __UIWindowBackground__cs__0.TextColor = new UnityEngine.Color32(255, 246, 110, 255);
        __UIWindowBackground__cs__0.TextOutline = true;
        __UIWindowBackground__cs__0.TextOutlineSize = 2;
        __UIWindowBackground__cs__0.TextOutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __UIWindowBackground__cs__0.BackgroundSprite = "background-1";
        __UIWindowBackground__cs__0.FrameSprite = "window-frame";
        __UIWindowBackground__cs__0.HeaderSprite = "window-header";
        __UIWindowBackground__cs__0.OverlayLeftSprite = "window-overlay-left";
        __UIWindowBackground__cs__0.OverlayRightSprite = "window-overlay-right";
        __UIWindowBackground__cs__0.HeaderPadding = new UnityEngine.Rect(60, 14, 60, -6);
        __UIWindowBackground__cs__0.BackgroundPadding = new UnityEngine.Rect(30, 18, 30, 75);
        __UIWindowBackground__cs__0.OverlayLeftOffset = new UnityEngine.Vector3(-7, -31);
        __UIWindowBackground__cs__0.OverlayRightOffset = new UnityEngine.Vector3(7, -28);
        __UIWindowBackground__cs__0.name = "windowBackground";
        __UIWindowBackground__cs__0.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
        __UIWindowBackground__cs__0.Width = __DFPanel__cs__1.Width * 100/100;
        __UIWindowBackground__cs__0.Height = __DFPanel__cs__1.Height * 100/100;
        __UIWindowBackground__cs__0.RelativePosition = new UnityEngine.Vector3(0, 0, 0);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__1 = __DFPanel__cs__1.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__1.IsInteractive = false;
        __DFSlicedSprite__cs__1.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__1.AllowSignalEvents = false;
        __DFSlicedSprite__cs__1.SpriteName = "text-background-oval";
        __DFSlicedSprite__cs__1.name = "challengeTextBackground";
        __DFSlicedSprite__cs__1.Width = 390;
        __DFSlicedSprite__cs__1.Height = 46;
        // Background for the challenge description row. challengeDescriptionContainer sits 10
        // inside it, at (365, 115) with width 370.
        __DFSlicedSprite__cs__1.RelativePosition = new UnityEngine.Vector3((float) 355, (float) 115);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__2 = __DFPanel__cs__1.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__2.IsInteractive = false;
        __DFSlicedSprite__cs__2.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__2.AllowSignalEvents = false;
        __DFSlicedSprite__cs__2.SpriteName = "text-background-oval";
        __DFSlicedSprite__cs__2.name = "boosterTextBackground";
        __DFSlicedSprite__cs__2.Height = 46;
        // Spans the container minus 45 on each side: width 800 − 90 = 710 and y = 550 − 46 − 45 −
        // 87 = 372. boosterDescriptionContainer uses the same y with 55-pixel margins, so it sits
        // inside this background.
        __DFSlicedSprite__cs__2.Width = __DFPanel__cs__1.Width - 45 - 45;
        __DFSlicedSprite__cs__2.RelativePosition = new UnityEngine.Vector3((float) 45, __DFPanel__cs__1.Height - __DFSlicedSprite__cs__2.Height - 45 - 87);

        // SpriteGlintFx
        var __SpriteGlintFx__cs__0 = __DFPanel__cs__1.AddControl<SpriteGlintFx>();
        __SpriteGlintFx__cs__0.Atlas = __atlas__cs__0;
        __SpriteGlintFx__cs__0.AllowSignalEvents = false;
        __SpriteGlintFx__cs__0.SpriteName = "icon-coin-small";
        __SpriteGlintFx__cs__0.name = "goalCoinsIcon";
        // Coin icons for the goal rows at y 25 and 70, just left of the value labels at x 400.
        __SpriteGlintFx__cs__0.RelativePosition = new UnityEngine.Vector3((float) 355, (float) 25);

        // SpriteGlintFx
        var __SpriteGlintFx__cs__1 = __DFPanel__cs__1.AddControl<SpriteGlintFx>();
        __SpriteGlintFx__cs__1.Atlas = __atlas__cs__0;
        __SpriteGlintFx__cs__1.AllowSignalEvents = false;
        __SpriteGlintFx__cs__1.SpriteName = "icon-coin-small";
        __SpriteGlintFx__cs__1.name = "expertGoalCoinsIcon";
        __SpriteGlintFx__cs__1.RelativePosition = new UnityEngine.Vector3((float) 355, (float) 70);

        // SpriteGlintFx
        var __SpriteGlintFx__cs__2 = __DFPanel__cs__1.AddControl<SpriteGlintFx>();
        __SpriteGlintFx__cs__2.Atlas = __atlas__cs__0;
        __SpriteGlintFx__cs__2.AllowSignalEvents = false;
        __SpriteGlintFx__cs__2.SpriteName = "icon-crystal";
        __SpriteGlintFx__cs__2.name = "totalCrystalsIcon";
        // Crystal icon for the total cost row. It sits at x 470, between the prefix label ending
        // at x 465 and totalCostLabel at x 525.
        __SpriteGlintFx__cs__2.RelativePosition = new UnityEngine.Vector3((float) 470, __DFPanel__cs__1.Height - __SpriteGlintFx__cs__2.Height - 73);

        // dfPanel
        var __DFPanel__cs__2 = __DFPanel__cs__1.AddControl<dfPanel>();
        __DFPanel__cs__2.IsInteractive = false;
        __DFPanel__cs__2.Atlas = __atlas__cs__0;
        __DFPanel__cs__2.AllowSignalEvents = false;
        __DFPanel__cs__2.name = "boosterSlot_0";
        __DFPanel__cs__2.Width = 194;
        __DFPanel__cs__2.Height = 168;
        // Paid slots are 194×168 panels on the row y = 178. Slot 0 is at x 70, slot 1 is centred
        // at (800 − 194) / 2 = 303, and slot 2 is at 800 − 194 − 70 = 536.
        __DFPanel__cs__2.RelativePosition = new UnityEngine.Vector3((float) 70, (float) 178);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__3 = __DFPanel__cs__2.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__3.IsInteractive = false;
        __DFSlicedSprite__cs__3.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__3.AllowSignalEvents = false;
        __DFSlicedSprite__cs__3.SpriteName = "panel-booster";
        __DFSlicedSprite__cs__3.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 0);

        // dfTextureSprite
        var __DFTextureSprite__cs__0 = __DFPanel__cs__2.AddControl<dfTextureSprite>();
        __DFTextureSprite__cs__0.AllowSignalEvents = false;
        __DFTextureSprite__cs__0.name = "boosterIcon_0";
        __DFTextureSprite__cs__0.Width = 128;
        __DFTextureSprite__cs__0.Height = 128;
        __DFTextureSprite__cs__0.Pivot = dfPivotPoint.MiddleCenter;
        // The icon is 128×128 and centred in the slot: ((194 − 128) / 2, (168 − 128) / 2) = (33,
        // 20). It has a centre pivot like purchaseCrystalsControl, and both are passed to
        // ScaleBumpControl.
        __DFTextureSprite__cs__0.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__2.Width - __DFTextureSprite__cs__0.Width) / 2, (__DFPanel__cs__2.Height - __DFTextureSprite__cs__0.Height) / 2);

        // dfLabel
        var __DFLabel__cs__0 = __DFPanel__cs__2.AddControl<dfLabel>();
        __DFLabel__cs__0.IsInteractive = false;
        __DFLabel__cs__0.Atlas = __atlas__cs__0;
        // Body font used by the slot labels and most text below.
        dfFontBase __font__cs__1 = (UnityEngine.Resources.Load("UI/WalibiHolland-32") as UnityEngine.GameObject).GetComponent<dfFontBase>();
        __DFLabel__cs__0.Font = __font__cs__1;
        __DFLabel__cs__0.AllowSignalEvents = false;
        __DFLabel__cs__0.AutoSize = false;
        __DFLabel__cs__0.Color = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__0.DisabledColor = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__0.Outline = false;
        __DFLabel__cs__0.OutlineSize = 2;
        __DFLabel__cs__0.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__0.name = "boosterLabel_0";
        __DFLabel__cs__0.TextAlignment = UnityEngine.TextAlignment.Center;
        __DFLabel__cs__0.VerticalAlignment = dfVerticalAlignment.Middle;
        // Choose prompt covering the whole slot. SetupBoosterSlot shows it only while the slot is
        // empty.
        __DFLabel__cs__0.Text = LocalizationManager.Instance.GetString("CHOOSE_YOUR_BOOSTER");
        __DFLabel__cs__0.Width = __DFPanel__cs__2.Width * 100/100;
        __DFLabel__cs__0.Height = __DFPanel__cs__2.Height * 100/100;
        __DFLabel__cs__0.RelativePosition = new UnityEngine.Vector3(0, 0, 0);

        // dfSprite
        var __DFSprite__cs__0 = __DFPanel__cs__2.AddControl<dfSprite>();
        __DFSprite__cs__0.Atlas = __atlas__cs__0;
        __DFSprite__cs__0.AllowSignalEvents = false;
        __DFSprite__cs__0.SpriteName = "nav-arrow-2";
        __DFSprite__cs__0.name = "boosterSelectLeft_0";
        // The left arrow hangs 18 outside the slot's left edge and is centred vertically. Its name
        // maps to NavigateBooster with forward false.
        __DFSprite__cs__0.RelativePosition = new UnityEngine.Vector3((float) -18, (__DFPanel__cs__2.Height - __DFSprite__cs__0.Height) / 2);

        // dfSprite
        var __DFSprite__cs__1 = __DFPanel__cs__2.AddControl<dfSprite>();
        __DFSprite__cs__1.Atlas = __atlas__cs__0;
        __DFSprite__cs__1.AllowSignalEvents = false;
        __DFSprite__cs__1.SpriteName = "nav-arrow-2";
        __DFSprite__cs__1.Flip = dfSpriteFlip.FlipHorizontal;
        __DFSprite__cs__1.name = "boosterSelectRight_0";
        // Same sprite, flipped. The "- -18" term places it 18 past the right edge.
        __DFSprite__cs__1.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__2.Width - __DFSprite__cs__1.Width - -18, (__DFPanel__cs__2.Height - __DFSprite__cs__1.Height) / 2);

        // UIButton
        var __UIButton__cs__0 = __DFPanel__cs__2.AddControl<UIButton>();
        __UIButton__cs__0.Atlas = __atlas__cs__0;
        __UIButton__cs__0.Font = __font__cs__1;
        __UIButton__cs__0.AllowSignalEvents = false;
        __UIButton__cs__0.BackgroundSprite = "button-skin-up-small";
        __UIButton__cs__0.PressedSprite = "button-skin-down-small";
        __UIButton__cs__0.IconSprite = "icon-cross-small";
        __UIButton__cs__0.IconOffset = new UnityEngine.Vector2(15, 14);
        __UIButton__cs__0.name = "boosterCancel_0";
        // The cancel button overhangs the top-right corner, 20 to the right and 14 up. It is shown
        // only while the slot holds a booster.
        __UIButton__cs__0.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__2.Width - __UIButton__cs__0.Width - -20, (float) -14);

        // UIIconicLabel
        var __UIIconicLabel__cs__0 = __DFPanel__cs__2.AddControl<UIIconicLabel>();
        __UIIconicLabel__cs__0.IsInteractive = false;
        __UIIconicLabel__cs__0.Atlas = __atlas__cs__0;
        __UIIconicLabel__cs__0.Font = __font__cs__1;
        __UIIconicLabel__cs__0.AllowSignalEvents = false;
        __UIIconicLabel__cs__0.TextColor = new UnityEngine.Color32(255, 246, 110, 255);
        __UIIconicLabel__cs__0.TextOutline = true;
        __UIIconicLabel__cs__0.TextOutlineSize = 2;
        __UIIconicLabel__cs__0.TextOutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __UIIconicLabel__cs__0.IconGap = 4;
        __UIIconicLabel__cs__0.IconSprite = "icon-crystal-small";
        __UIIconicLabel__cs__0.name = "boosterCostLabel_0";
        __UIIconicLabel__cs__0.Anchor = dfAnchorStyle.CenterHorizontal;
        // The price sits 10 below the bottom edge, centred horizontally by its anchor. It shares
        // this spot with boosterInfoLabel_0, and SetupBoosterSlot shows only one of the two.
        __UIIconicLabel__cs__0.RelativePosition = new UnityEngine.Vector3((float) 0, __DFPanel__cs__2.Height - __UIIconicLabel__cs__0.Height - -10);

        // dfLabel
        var __DFLabel__cs__1 = __DFPanel__cs__2.AddControl<dfLabel>();
        __DFLabel__cs__1.IsInteractive = false;
        __DFLabel__cs__1.Atlas = __atlas__cs__0;
        __DFLabel__cs__1.Font = __font__cs__1;
        __DFLabel__cs__1.AllowSignalEvents = false;
        __DFLabel__cs__1.AutoSize = false;
        __DFLabel__cs__1.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__1.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__1.Outline = true;
        __DFLabel__cs__1.OutlineSize = 2;
        __DFLabel__cs__1.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__1.name = "boosterInfoLabel_0";
        // Hidden when built. SetupBoosterSlot shows it with FREE text when the booster's price is
        // not positive.
        __DFLabel__cs__1.IsVisible = false;
        __DFLabel__cs__1.TextAlignment = UnityEngine.TextAlignment.Center;
        __DFLabel__cs__1.AutoHeight = true;
        __DFLabel__cs__1.Width = __DFPanel__cs__2.Width * 100/100;
        __DFLabel__cs__1.RelativePosition = new UnityEngine.Vector3((float) 0, __DFPanel__cs__2.Height - __DFLabel__cs__1.Height - -10);

        // dfPanel
        var __DFPanel__cs__3 = __DFPanel__cs__1.AddControl<dfPanel>();
        __DFPanel__cs__3.IsInteractive = false;
        __DFPanel__cs__3.Atlas = __atlas__cs__0;
        __DFPanel__cs__3.AllowSignalEvents = false;
        __DFPanel__cs__3.name = "boosterSlot_1";
        __DFPanel__cs__3.Width = 194;
        __DFPanel__cs__3.Height = 168;
        // Centred slot. The free slot below uses the same position, which is why only one of them
        // is ever visible.
        __DFPanel__cs__3.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__1.Width - __DFPanel__cs__3.Width) / 2, (float) 178);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__4 = __DFPanel__cs__3.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__4.IsInteractive = false;
        __DFSlicedSprite__cs__4.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__4.AllowSignalEvents = false;
        __DFSlicedSprite__cs__4.SpriteName = "panel-booster";
        __DFSlicedSprite__cs__4.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 0);

        // dfTextureSprite
        var __DFTextureSprite__cs__1 = __DFPanel__cs__3.AddControl<dfTextureSprite>();
        __DFTextureSprite__cs__1.AllowSignalEvents = false;
        __DFTextureSprite__cs__1.name = "boosterIcon_1";
        __DFTextureSprite__cs__1.Width = 128;
        __DFTextureSprite__cs__1.Height = 128;
        __DFTextureSprite__cs__1.Pivot = dfPivotPoint.MiddleCenter;
        __DFTextureSprite__cs__1.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__3.Width - __DFTextureSprite__cs__1.Width) / 2, (__DFPanel__cs__3.Height - __DFTextureSprite__cs__1.Height) / 2);

        // dfLabel
        var __DFLabel__cs__2 = __DFPanel__cs__3.AddControl<dfLabel>();
        __DFLabel__cs__2.IsInteractive = false;
        __DFLabel__cs__2.Atlas = __atlas__cs__0;
        __DFLabel__cs__2.Font = __font__cs__1;
        __DFLabel__cs__2.AllowSignalEvents = false;
        __DFLabel__cs__2.AutoSize = false;
        __DFLabel__cs__2.Color = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__2.DisabledColor = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__2.Outline = false;
        __DFLabel__cs__2.OutlineSize = 2;
        __DFLabel__cs__2.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__2.name = "boosterLabel_1";
        __DFLabel__cs__2.TextAlignment = UnityEngine.TextAlignment.Center;
        __DFLabel__cs__2.VerticalAlignment = dfVerticalAlignment.Middle;
        __DFLabel__cs__2.Text = LocalizationManager.Instance.GetString("CHOOSE_YOUR_BOOSTER");
        __DFLabel__cs__2.Width = __DFPanel__cs__3.Width * 100/100;
        __DFLabel__cs__2.Height = __DFPanel__cs__3.Height * 100/100;
        __DFLabel__cs__2.RelativePosition = new UnityEngine.Vector3(0, 0, 0);

        // dfSprite
        var __DFSprite__cs__2 = __DFPanel__cs__3.AddControl<dfSprite>();
        __DFSprite__cs__2.Atlas = __atlas__cs__0;
        __DFSprite__cs__2.AllowSignalEvents = false;
        __DFSprite__cs__2.SpriteName = "nav-arrow-2";
        __DFSprite__cs__2.name = "boosterSelectLeft_1";
        __DFSprite__cs__2.RelativePosition = new UnityEngine.Vector3((float) -18, (__DFPanel__cs__3.Height - __DFSprite__cs__2.Height) / 2);

        // dfSprite
        var __DFSprite__cs__3 = __DFPanel__cs__3.AddControl<dfSprite>();
        __DFSprite__cs__3.Atlas = __atlas__cs__0;
        __DFSprite__cs__3.AllowSignalEvents = false;
        __DFSprite__cs__3.SpriteName = "nav-arrow-2";
        __DFSprite__cs__3.Flip = dfSpriteFlip.FlipHorizontal;
        __DFSprite__cs__3.name = "boosterSelectRight_1";
        __DFSprite__cs__3.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__3.Width - __DFSprite__cs__3.Width - -18, (__DFPanel__cs__3.Height - __DFSprite__cs__3.Height) / 2);

        // UIButton
        var __UIButton__cs__1 = __DFPanel__cs__3.AddControl<UIButton>();
        __UIButton__cs__1.Atlas = __atlas__cs__0;
        __UIButton__cs__1.Font = __font__cs__1;
        __UIButton__cs__1.AllowSignalEvents = false;
        __UIButton__cs__1.BackgroundSprite = "button-skin-up-small";
        __UIButton__cs__1.PressedSprite = "button-skin-down-small";
        __UIButton__cs__1.IconSprite = "icon-cross-small";
        __UIButton__cs__1.IconOffset = new UnityEngine.Vector2(15, 14);
        __UIButton__cs__1.name = "boosterCancel_1";
        __UIButton__cs__1.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__3.Width - __UIButton__cs__1.Width - -20, (float) -14);

        // UIIconicLabel
        var __UIIconicLabel__cs__1 = __DFPanel__cs__3.AddControl<UIIconicLabel>();
        __UIIconicLabel__cs__1.IsInteractive = false;
        __UIIconicLabel__cs__1.Atlas = __atlas__cs__0;
        __UIIconicLabel__cs__1.Font = __font__cs__1;
        __UIIconicLabel__cs__1.AllowSignalEvents = false;
        __UIIconicLabel__cs__1.TextColor = new UnityEngine.Color32(255, 246, 110, 255);
        __UIIconicLabel__cs__1.TextOutline = true;
        __UIIconicLabel__cs__1.TextOutlineSize = 2;
        __UIIconicLabel__cs__1.TextOutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __UIIconicLabel__cs__1.IconGap = 4;
        __UIIconicLabel__cs__1.IconSprite = "icon-crystal-small";
        __UIIconicLabel__cs__1.name = "boosterCostLabel_1";
        __UIIconicLabel__cs__1.Anchor = dfAnchorStyle.CenterHorizontal;
        __UIIconicLabel__cs__1.RelativePosition = new UnityEngine.Vector3((float) 0, __DFPanel__cs__3.Height - __UIIconicLabel__cs__1.Height - -10);

        // dfLabel
        var __DFLabel__cs__3 = __DFPanel__cs__3.AddControl<dfLabel>();
        __DFLabel__cs__3.IsInteractive = false;
        __DFLabel__cs__3.Atlas = __atlas__cs__0;
        __DFLabel__cs__3.Font = __font__cs__1;
        __DFLabel__cs__3.AllowSignalEvents = false;
        __DFLabel__cs__3.AutoSize = false;
        __DFLabel__cs__3.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__3.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__3.Outline = true;
        __DFLabel__cs__3.OutlineSize = 2;
        __DFLabel__cs__3.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__3.name = "boosterInfoLabel_1";
        __DFLabel__cs__3.IsVisible = false;
        __DFLabel__cs__3.TextAlignment = UnityEngine.TextAlignment.Center;
        __DFLabel__cs__3.AutoHeight = true;
        __DFLabel__cs__3.Width = __DFPanel__cs__3.Width * 100/100;
        __DFLabel__cs__3.RelativePosition = new UnityEngine.Vector3((float) 0, __DFPanel__cs__3.Height - __DFLabel__cs__3.Height - -10);

        // dfPanel
        var __DFPanel__cs__4 = __DFPanel__cs__1.AddControl<dfPanel>();
        __DFPanel__cs__4.IsInteractive = false;
        __DFPanel__cs__4.Atlas = __atlas__cs__0;
        __DFPanel__cs__4.AllowSignalEvents = false;
        __DFPanel__cs__4.name = "boosterSlot_2";
        __DFPanel__cs__4.Width = 194;
        __DFPanel__cs__4.Height = 168;
        // Mirrors slot 0 with a 70-pixel margin from the right edge.
        __DFPanel__cs__4.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__1.Width - __DFPanel__cs__4.Width - 70, (float) 178);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__5 = __DFPanel__cs__4.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__5.IsInteractive = false;
        __DFSlicedSprite__cs__5.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__5.AllowSignalEvents = false;
        __DFSlicedSprite__cs__5.SpriteName = "panel-booster";
        __DFSlicedSprite__cs__5.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 0);

        // dfTextureSprite
        var __DFTextureSprite__cs__2 = __DFPanel__cs__4.AddControl<dfTextureSprite>();
        __DFTextureSprite__cs__2.AllowSignalEvents = false;
        __DFTextureSprite__cs__2.name = "boosterIcon_2";
        __DFTextureSprite__cs__2.Width = 128;
        __DFTextureSprite__cs__2.Height = 128;
        __DFTextureSprite__cs__2.Pivot = dfPivotPoint.MiddleCenter;
        __DFTextureSprite__cs__2.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__4.Width - __DFTextureSprite__cs__2.Width) / 2, (__DFPanel__cs__4.Height - __DFTextureSprite__cs__2.Height) / 2);

        // dfLabel
        var __DFLabel__cs__4 = __DFPanel__cs__4.AddControl<dfLabel>();
        __DFLabel__cs__4.IsInteractive = false;
        __DFLabel__cs__4.Atlas = __atlas__cs__0;
        __DFLabel__cs__4.Font = __font__cs__1;
        __DFLabel__cs__4.AllowSignalEvents = false;
        __DFLabel__cs__4.AutoSize = false;
        __DFLabel__cs__4.Color = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__4.DisabledColor = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__4.Outline = false;
        __DFLabel__cs__4.OutlineSize = 2;
        __DFLabel__cs__4.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__4.name = "boosterLabel_2";
        __DFLabel__cs__4.TextAlignment = UnityEngine.TextAlignment.Center;
        __DFLabel__cs__4.VerticalAlignment = dfVerticalAlignment.Middle;
        __DFLabel__cs__4.Text = LocalizationManager.Instance.GetString("CHOOSE_YOUR_BOOSTER");
        __DFLabel__cs__4.Width = __DFPanel__cs__4.Width * 100/100;
        __DFLabel__cs__4.Height = __DFPanel__cs__4.Height * 100/100;
        __DFLabel__cs__4.RelativePosition = new UnityEngine.Vector3(0, 0, 0);

        // dfSprite
        var __DFSprite__cs__4 = __DFPanel__cs__4.AddControl<dfSprite>();
        __DFSprite__cs__4.Atlas = __atlas__cs__0;
        __DFSprite__cs__4.AllowSignalEvents = false;
        __DFSprite__cs__4.SpriteName = "nav-arrow-2";
        __DFSprite__cs__4.name = "boosterSelectLeft_2";
        __DFSprite__cs__4.RelativePosition = new UnityEngine.Vector3((float) -18, (__DFPanel__cs__4.Height - __DFSprite__cs__4.Height) / 2);

        // dfSprite
        var __DFSprite__cs__5 = __DFPanel__cs__4.AddControl<dfSprite>();
        __DFSprite__cs__5.Atlas = __atlas__cs__0;
        __DFSprite__cs__5.AllowSignalEvents = false;
        __DFSprite__cs__5.SpriteName = "nav-arrow-2";
        __DFSprite__cs__5.Flip = dfSpriteFlip.FlipHorizontal;
        __DFSprite__cs__5.name = "boosterSelectRight_2";
        __DFSprite__cs__5.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__4.Width - __DFSprite__cs__5.Width - -18, (__DFPanel__cs__4.Height - __DFSprite__cs__5.Height) / 2);

        // UIButton
        var __UIButton__cs__2 = __DFPanel__cs__4.AddControl<UIButton>();
        __UIButton__cs__2.Atlas = __atlas__cs__0;
        __UIButton__cs__2.Font = __font__cs__1;
        __UIButton__cs__2.AllowSignalEvents = false;
        __UIButton__cs__2.BackgroundSprite = "button-skin-up-small";
        __UIButton__cs__2.PressedSprite = "button-skin-down-small";
        __UIButton__cs__2.IconSprite = "icon-cross-small";
        __UIButton__cs__2.IconOffset = new UnityEngine.Vector2(15, 14);
        __UIButton__cs__2.name = "boosterCancel_2";
        __UIButton__cs__2.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__4.Width - __UIButton__cs__2.Width - -20, (float) -14);

        // UIIconicLabel
        var __UIIconicLabel__cs__2 = __DFPanel__cs__4.AddControl<UIIconicLabel>();
        __UIIconicLabel__cs__2.IsInteractive = false;
        __UIIconicLabel__cs__2.Atlas = __atlas__cs__0;
        __UIIconicLabel__cs__2.Font = __font__cs__1;
        __UIIconicLabel__cs__2.AllowSignalEvents = false;
        __UIIconicLabel__cs__2.TextColor = new UnityEngine.Color32(255, 246, 110, 255);
        __UIIconicLabel__cs__2.TextOutline = true;
        __UIIconicLabel__cs__2.TextOutlineSize = 2;
        __UIIconicLabel__cs__2.TextOutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __UIIconicLabel__cs__2.IconGap = 4;
        __UIIconicLabel__cs__2.IconSprite = "icon-crystal-small";
        __UIIconicLabel__cs__2.name = "boosterCostLabel_2";
        __UIIconicLabel__cs__2.Anchor = dfAnchorStyle.CenterHorizontal;
        __UIIconicLabel__cs__2.RelativePosition = new UnityEngine.Vector3((float) 0, __DFPanel__cs__4.Height - __UIIconicLabel__cs__2.Height - -10);

        // dfLabel
        var __DFLabel__cs__5 = __DFPanel__cs__4.AddControl<dfLabel>();
        __DFLabel__cs__5.IsInteractive = false;
        __DFLabel__cs__5.Atlas = __atlas__cs__0;
        __DFLabel__cs__5.Font = __font__cs__1;
        __DFLabel__cs__5.AllowSignalEvents = false;
        __DFLabel__cs__5.AutoSize = false;
        __DFLabel__cs__5.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__5.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__5.Outline = true;
        __DFLabel__cs__5.OutlineSize = 2;
        __DFLabel__cs__5.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__5.name = "boosterInfoLabel_2";
        __DFLabel__cs__5.IsVisible = false;
        __DFLabel__cs__5.TextAlignment = UnityEngine.TextAlignment.Center;
        __DFLabel__cs__5.AutoHeight = true;
        __DFLabel__cs__5.Width = __DFPanel__cs__4.Width * 100/100;
        __DFLabel__cs__5.RelativePosition = new UnityEngine.Vector3((float) 0, __DFPanel__cs__4.Height - __DFLabel__cs__5.Height - -10);

        // dfPanel
        var __DFPanel__cs__5 = __DFPanel__cs__1.AddControl<dfPanel>();
        __DFPanel__cs__5.IsInteractive = false;
        __DFPanel__cs__5.Atlas = __atlas__cs__0;
        __DFPanel__cs__5.AllowSignalEvents = false;
        __DFPanel__cs__5.name = "boosterSlot_Free";
        __DFPanel__cs__5.Width = 194;
        __DFPanel__cs__5.Height = 168;
        // Free slot: the same position as boosterSlot_1 but with only an icon, a frame and a fixed
        // FREE label, so it offers no arrows, cancel button or price.
        __DFPanel__cs__5.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__1.Width - __DFPanel__cs__5.Width) / 2, (float) 178);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__6 = __DFPanel__cs__5.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__6.IsInteractive = false;
        __DFSlicedSprite__cs__6.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__6.AllowSignalEvents = false;
        __DFSlicedSprite__cs__6.SpriteName = "panel-booster";
        __DFSlicedSprite__cs__6.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 0);

        // dfTextureSprite
        var __DFTextureSprite__cs__3 = __DFPanel__cs__5.AddControl<dfTextureSprite>();
        __DFTextureSprite__cs__3.AllowSignalEvents = false;
        __DFTextureSprite__cs__3.name = "boosterIcon_Free";
        __DFTextureSprite__cs__3.Width = 128;
        __DFTextureSprite__cs__3.Height = 128;
        __DFTextureSprite__cs__3.Pivot = dfPivotPoint.MiddleCenter;
        __DFTextureSprite__cs__3.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__5.Width - __DFTextureSprite__cs__3.Width) / 2, (__DFPanel__cs__5.Height - __DFTextureSprite__cs__3.Height) / 2);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__7 = __DFPanel__cs__5.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__7.IsInteractive = false;
        __DFSlicedSprite__cs__7.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__7.AllowSignalEvents = false;
        __DFSlicedSprite__cs__7.SpriteName = "panel-frame";
        // The frame is 174 tall, 6 more than the panel it decorates.
        __DFSlicedSprite__cs__7.Width = 194;
        __DFSlicedSprite__cs__7.Height = 174;
        __DFSlicedSprite__cs__7.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 0);

        // dfLabel
        var __DFLabel__cs__6 = __DFPanel__cs__5.AddControl<dfLabel>();
        __DFLabel__cs__6.IsInteractive = false;
        __DFLabel__cs__6.Atlas = __atlas__cs__0;
        __DFLabel__cs__6.Font = __font__cs__1;
        __DFLabel__cs__6.AllowSignalEvents = false;
        __DFLabel__cs__6.AutoSize = true;
        __DFLabel__cs__6.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__6.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__6.Outline = true;
        __DFLabel__cs__6.OutlineSize = 2;
        __DFLabel__cs__6.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        // A fixed label. SetupBoosterSlot finds no label for the free slot, so nothing ever hides
        // this one.
        __DFLabel__cs__6.Text = LocalizationManager.Instance.GetString("FREE");
        __DFLabel__cs__6.Anchor = dfAnchorStyle.CenterHorizontal;
        __DFLabel__cs__6.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__5.Width - __DFLabel__cs__6.Width) / 2, __DFPanel__cs__5.Height - __DFLabel__cs__6.Height - -10);

        // dfLabel
        var __DFLabel__cs__7 = __DFPanel__cs__1.AddControl<dfLabel>();
        __DFLabel__cs__7.IsInteractive = false;
        __DFLabel__cs__7.Atlas = __atlas__cs__0;
        __DFLabel__cs__7.Font = __font__cs__1;
        __DFLabel__cs__7.AllowSignalEvents = false;
        __DFLabel__cs__7.AutoSize = true;
        __DFLabel__cs__7.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__7.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__7.Outline = true;
        __DFLabel__cs__7.OutlineSize = 2;
        __DFLabel__cs__7.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__7.Text = LocalizationManager.Instance.GetString("GOAL_PREFIX");
        // Prefix labels size themselves to their text and are then right-aligned, so each ends at
        // x = 800 − 455 = 345 whatever the localized width. The values start at x 400. The rows
        // are at y 35, 80 and 125.
        __DFLabel__cs__7.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__1.Width - __DFLabel__cs__7.Width - 455, (float) 35);

        // dfLabel
        var __DFLabel__cs__8 = __DFPanel__cs__1.AddControl<dfLabel>();
        __DFLabel__cs__8.IsInteractive = false;
        __DFLabel__cs__8.Atlas = __atlas__cs__0;
        __DFLabel__cs__8.Font = __font__cs__1;
        __DFLabel__cs__8.AllowSignalEvents = false;
        __DFLabel__cs__8.AutoSize = true;
        __DFLabel__cs__8.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__8.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__8.Outline = true;
        __DFLabel__cs__8.OutlineSize = 2;
        __DFLabel__cs__8.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__8.Text = LocalizationManager.Instance.GetString("EXPERT_GOAL_PREFIX");
        __DFLabel__cs__8.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__1.Width - __DFLabel__cs__8.Width - 455, (float) 80);

        // dfLabel
        var __DFLabel__cs__9 = __DFPanel__cs__1.AddControl<dfLabel>();
        // Stored before its text is set. Its final x depends on the width of the localized text
        // and is read below for the challenge hint button and panel, so this block must stay
        // before them.
        challengePrefixLabel = __DFLabel__cs__9;
        __DFLabel__cs__9.IsInteractive = false;
        __DFLabel__cs__9.Atlas = __atlas__cs__0;
        __DFLabel__cs__9.Font = __font__cs__1;
        __DFLabel__cs__9.AllowSignalEvents = false;
        __DFLabel__cs__9.AutoSize = true;
        __DFLabel__cs__9.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__9.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__9.Outline = true;
        __DFLabel__cs__9.OutlineSize = 2;
        __DFLabel__cs__9.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__9.Text = LocalizationManager.Instance.GetString("CHALLENGE_PREFIX");
        __DFLabel__cs__9.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__1.Width - __DFLabel__cs__9.Width - 455, (float) 125);

        // dfLabel
        var __DFLabel__cs__10 = __DFPanel__cs__1.AddControl<dfLabel>();
        __DFLabel__cs__10.IsInteractive = false;
        __DFLabel__cs__10.Atlas = __atlas__cs__0;
        __DFLabel__cs__10.Font = __font__cs__1;
        __DFLabel__cs__10.AllowSignalEvents = false;
        __DFLabel__cs__10.AutoSize = true;
        __DFLabel__cs__10.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__10.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__10.Outline = true;
        __DFLabel__cs__10.OutlineSize = 2;
        __DFLabel__cs__10.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__10.Text = LocalizationManager.Instance.GetString("TOTAL_COST_PREFIX");
        // Right edge at 800 − 335 = 465, 84 above the container's bottom, on the same row as
        // totalCostLabel.
        __DFLabel__cs__10.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__1.Width - __DFLabel__cs__10.Width - 335, __DFPanel__cs__1.Height - __DFLabel__cs__10.Height - 84);

        // dfLabel
        var __DFLabel__cs__11 = __DFPanel__cs__1.AddControl<dfLabel>();
        __DFLabel__cs__11.IsInteractive = false;
        __DFLabel__cs__11.Atlas = __atlas__cs__0;
        __DFLabel__cs__11.Font = __font__cs__1;
        __DFLabel__cs__11.AllowSignalEvents = false;
        __DFLabel__cs__11.AutoSize = true;
        __DFLabel__cs__11.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__11.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__11.Outline = true;
        __DFLabel__cs__11.OutlineSize = 2;
        __DFLabel__cs__11.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__11.name = "goalLabel";
        // No text is set here, so goalLabel and expertGoalLabel start empty.
        __DFLabel__cs__11.RelativePosition = new UnityEngine.Vector3((float) 400, (float) 35);

        // dfLabel
        var __DFLabel__cs__12 = __DFPanel__cs__1.AddControl<dfLabel>();
        __DFLabel__cs__12.IsInteractive = false;
        __DFLabel__cs__12.Atlas = __atlas__cs__0;
        __DFLabel__cs__12.Font = __font__cs__1;
        __DFLabel__cs__12.AllowSignalEvents = false;
        __DFLabel__cs__12.AutoSize = true;
        __DFLabel__cs__12.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__12.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__12.Outline = true;
        __DFLabel__cs__12.OutlineSize = 2;
        __DFLabel__cs__12.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__12.name = "expertGoalLabel";
        __DFLabel__cs__12.RelativePosition = new UnityEngine.Vector3((float) 400, (float) 80);

        // dfLabel
        var __DFLabel__cs__13 = __DFPanel__cs__1.AddControl<dfLabel>();
        __DFLabel__cs__13.IsInteractive = false;
        __DFLabel__cs__13.Atlas = __atlas__cs__0;
        __DFLabel__cs__13.Font = __font__cs__1;
        __DFLabel__cs__13.AllowSignalEvents = false;
        __DFLabel__cs__13.AutoSize = true;
        __DFLabel__cs__13.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__13.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__13.Outline = true;
        __DFLabel__cs__13.OutlineSize = 2;
        __DFLabel__cs__13.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__13.name = "totalCostLabel";
        // Its text is written by Setup and by every booster change, from
        // BoostersTotalCrystalPrice.
        __DFLabel__cs__13.RelativePosition = new UnityEngine.Vector3((float) 525, __DFPanel__cs__1.Height - __DFLabel__cs__13.Height - 84);

        // dfPanel
        var __DFPanel__cs__6 = __DFPanel__cs__1.AddControl<dfPanel>();
        __DFPanel__cs__6.IsInteractive = false;
        __DFPanel__cs__6.Atlas = __atlas__cs__0;
        __DFPanel__cs__6.AllowSignalEvents = false;
        __DFPanel__cs__6.name = "boosterDescriptionContainer";
        // ClipChildren hides the parts of the auto-sized description label that reach past the
        // container while ScrollLabel moves it.
        __DFPanel__cs__6.ClipChildren = true;
        __DFPanel__cs__6.Height = 46;
        __DFPanel__cs__6.Width = __DFPanel__cs__1.Width - 55 - 55;
        // Width 800 − 110 = 690 at x 55 and y = 372, matching the booster text background.
        __DFPanel__cs__6.RelativePosition = new UnityEngine.Vector3((float) 55, __DFPanel__cs__1.Height - __DFPanel__cs__6.Height - 45 - 87);

        // dfLabel
        var __DFLabel__cs__14 = __DFPanel__cs__6.AddControl<dfLabel>();
        __DFLabel__cs__14.IsInteractive = false;
        __DFLabel__cs__14.Atlas = __atlas__cs__0;
        __DFLabel__cs__14.Font = __font__cs__1;
        __DFLabel__cs__14.AllowSignalEvents = false;
        __DFLabel__cs__14.AutoSize = true;
        __DFLabel__cs__14.Color = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__14.DisabledColor = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__14.Outline = false;
        __DFLabel__cs__14.OutlineSize = 2;
        __DFLabel__cs__14.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__14.name = "boosterDescriptionLabel";
        __DFLabel__cs__14.Text = "";
        // Starts empty. It sizes itself to the text later given by the selection and tap handlers.
        __DFLabel__cs__14.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 10);

        // dfPanel
        var __DFPanel__cs__7 = __DFPanel__cs__1.AddControl<dfPanel>();
        __DFPanel__cs__7.IsInteractive = false;
        __DFPanel__cs__7.Atlas = __atlas__cs__0;
        __DFPanel__cs__7.AllowSignalEvents = false;
        __DFPanel__cs__7.name = "challengeDescriptionContainer";
        __DFPanel__cs__7.ClipChildren = true;
        __DFPanel__cs__7.Width = 370;
        __DFPanel__cs__7.Height = 46;
        // Clipped box for the challenge description, 10 inside challengeTextBackground.
        __DFPanel__cs__7.RelativePosition = new UnityEngine.Vector3((float) 365, (float) 115);

        // dfLabel
        var __DFLabel__cs__15 = __DFPanel__cs__7.AddControl<dfLabel>();
        __DFLabel__cs__15.IsInteractive = false;
        __DFLabel__cs__15.Atlas = __atlas__cs__0;
        __DFLabel__cs__15.Font = __font__cs__1;
        __DFLabel__cs__15.AllowSignalEvents = false;
        __DFLabel__cs__15.AutoSize = true;
        __DFLabel__cs__15.Color = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__15.DisabledColor = new UnityEngine.Color32(255, 255, 255, 255);
        __DFLabel__cs__15.Outline = false;
        __DFLabel__cs__15.OutlineSize = 2;
        __DFLabel__cs__15.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__15.name = "challengeDescriptionLabel";
        __DFLabel__cs__15.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 10);

        // dfPanel
        var __DFPanel__cs__8 = __DFPanel__cs__1.AddControl<dfPanel>();
        __DFPanel__cs__8.IsInteractive = false;
        __DFPanel__cs__8.Atlas = __atlas__cs__0;
        __DFPanel__cs__8.AllowSignalEvents = false;
        __DFPanel__cs__8.name = "purchaseCrystalsControl";
        __DFPanel__cs__8.Width = 220;
        __DFPanel__cs__8.Height = 65;
        __DFPanel__cs__8.Pivot = dfPivotPoint.MiddleCenter;
        // Bottom-right panel at x = 800 − 220 + 10 = 590 and y = 550 − 65 + 7 = 492, so it
        // overhangs the container by 10 and 7. Its centre pivot applies when a short-funds play
        // click bumps it.
        __DFPanel__cs__8.RelativePosition = new UnityEngine.Vector3(__DFPanel__cs__1.Width - __DFPanel__cs__8.Width - -10, __DFPanel__cs__1.Height - __DFPanel__cs__8.Height - -7);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__8 = __DFPanel__cs__8.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__8.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__8.AllowSignalEvents = false;
        __DFSlicedSprite__cs__8.SpriteName = "button-oval-skin-up-small";
        // Shares its name with the plus button below, so both reach the same ProcessClick case.
        __DFSlicedSprite__cs__8.name = "purchaseCrystalsButton";
        __DFSlicedSprite__cs__8.Width = 220;
        __DFSlicedSprite__cs__8.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 0);

        // SpriteGlintFx
        var __SpriteGlintFx__cs__3 = __DFPanel__cs__8.AddControl<SpriteGlintFx>();
        __SpriteGlintFx__cs__3.IsInteractive = false;
        __SpriteGlintFx__cs__3.Atlas = __atlas__cs__0;
        __SpriteGlintFx__cs__3.AllowSignalEvents = false;
        __SpriteGlintFx__cs__3.SpriteName = "icon-crystal";
        __SpriteGlintFx__cs__3.RelativePosition = new UnityEngine.Vector3((float) -4, (float) 3);

        // dfLabel
        var __DFLabel__cs__16 = __DFPanel__cs__8.AddControl<dfLabel>();
        __DFLabel__cs__16.IsInteractive = false;
        __DFLabel__cs__16.Atlas = __atlas__cs__0;
        __DFLabel__cs__16.Font = __font__cs__1;
        __DFLabel__cs__16.AllowSignalEvents = false;
        __DFLabel__cs__16.AutoSize = true;
        __DFLabel__cs__16.Color = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__16.DisabledColor = new UnityEngine.Color32(255, 246, 110, 255);
        __DFLabel__cs__16.Outline = true;
        __DFLabel__cs__16.OutlineSize = 2;
        __DFLabel__cs__16.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        // Found by name in Setup and passed to SubscribeToFundsChange. The star burst after
        // payment is also anchored here.
        __DFLabel__cs__16.name = "crystalAmountLabel";
        __DFLabel__cs__16.RelativePosition = new UnityEngine.Vector3((float) 50, (float) 20);

        // UIButton
        var __UIButton__cs__3 = __DFPanel__cs__8.AddControl<UIButton>();
        __UIButton__cs__3.Atlas = __atlas__cs__0;
        __UIButton__cs__3.Font = __font__cs__1;
        __UIButton__cs__3.AllowSignalEvents = false;
        __UIButton__cs__3.BackgroundSprite = "button-skin-up-small";
        __UIButton__cs__3.PressedSprite = "button-skin-down-small";
        __UIButton__cs__3.IconSprite = "icon-plus-small";
        __UIButton__cs__3.IconOffset = new UnityEngine.Vector2(14, 14);
        __UIButton__cs__3.name = "purchaseCrystalsButton";
        __UIButton__cs__3.RelativePosition = new UnityEngine.Vector3((float) 158, (float) 0);

        // UITextButton
        var __UITextButton__cs__0 = __DFPanel__cs__1.AddControl<UITextButton>();
        __UITextButton__cs__0.Atlas = __atlas__cs__0;
        __UITextButton__cs__0.Font = __font__cs__1;
        __UITextButton__cs__0.AllowSignalEvents = false;
        __UITextButton__cs__0.TextColor = new UnityEngine.Color32(255, 246, 110, 255);
        __UITextButton__cs__0.TextOutline = true;
        __UITextButton__cs__0.TextOutlineSize = 2;
        __UITextButton__cs__0.TextOutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __UITextButton__cs__0.BackgroundSprite = "button-oval-skin-up";
        __UITextButton__cs__0.PressedSprite = "button-oval-skin-down";
        __UITextButton__cs__0.Padding = new UnityEngine.RectOffset(30, 30, 4, 0);
        __UITextButton__cs__0.name = "upgradeButton";
        __UITextButton__cs__0.Text = LocalizationManager.Instance.GetString("UPGRADE");
        // Sits 10 left of and 20 below the container's bottom-left corner. It is also the anchor
        // for the forced shop hint bubble.
        __UITextButton__cs__0.RelativePosition = new UnityEngine.Vector3((float) -10, __DFPanel__cs__1.Height - __UITextButton__cs__0.Height - -20);

        // UIButton
        var __UIButton__cs__4 = __DFPanel__cs__1.AddControl<UIButton>();
        __UIButton__cs__4.Atlas = __atlas__cs__0;
        __UIButton__cs__4.Font = __font__cs__1;
        __UIButton__cs__4.AllowSignalEvents = false;
        __UIButton__cs__4.BackgroundSprite = "button-challenge-hint-skin-up";
        __UIButton__cs__4.PressedSprite = "button-challenge-hint-skin-up";
        __UIButton__cs__4.name = "challengeHintButton";
        // Placed 64 left of the challenge prefix, on its row. The prefix position is already final
        // because its text was set above.
        __UIButton__cs__4.RelativePosition = new UnityEngine.Vector3((float) challengePrefixLabel.RelativePosition.x - 64, (float) 110);

        // UIButton
        var __UIButton__cs__5 = __DFPanel__cs__1.AddControl<UIButton>();
        __UIButton__cs__5.Atlas = __atlas__cs__0;
        __UIButton__cs__5.Font = __font__cs__1;
        __UIButton__cs__5.AllowSignalEvents = false;
        __UIButton__cs__5.BackgroundSprite = "button-skin-up-large";
        __UIButton__cs__5.PressedSprite = "button-skin-down-large";
        __UIButton__cs__5.IconSprite = "icon-play-large";
        __UIButton__cs__5.IconOffset = new UnityEngine.Vector2(22, 20);
        __UIButton__cs__5.name = "playButton";
        // Centred horizontally and 26 below the container's bottom edge.
        __UIButton__cs__5.RelativePosition = new UnityEngine.Vector3((__DFPanel__cs__1.Width - __UIButton__cs__5.Width) / 2, __DFPanel__cs__1.Height - __UIButton__cs__5.Height - -26);

        // dfPanel
        var __DFPanel__cs__9 = __DFPanel__cs__1.AddControl<dfPanel>();
        __DFPanel__cs__9.IsInteractive = false;
        __DFPanel__cs__9.Atlas = __atlas__cs__0;
        __DFPanel__cs__9.AllowSignalEvents = false;
        __DFPanel__cs__9.name = "challengeHint";
        __DFPanel__cs__9.Width = 400;
        __DFPanel__cs__9.Pivot = dfPivotPoint.MiddleCenter;
        // Hidden when built. It sits 74 left of the challenge prefix and at y 180, and its tail
        // sprite pokes 15 above its top edge.
        __DFPanel__cs__9.IsVisible = false;
        __DFPanel__cs__9.RelativePosition = new UnityEngine.Vector3((float) challengePrefixLabel.RelativePosition.x - 74, (float) 180);

        // dfSlicedSprite
        var __DFSlicedSprite__cs__9 = __DFPanel__cs__9.AddControl<dfSlicedSprite>();
        __DFSlicedSprite__cs__9.IsInteractive = false;
        __DFSlicedSprite__cs__9.Atlas = __atlas__cs__0;
        __DFSlicedSprite__cs__9.AllowSignalEvents = false;
        __DFSlicedSprite__cs__9.name = "challengeHintBackground";
        __DFSlicedSprite__cs__9.SpriteName = "hint-background";
        __DFSlicedSprite__cs__9.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 0);

        // dfSprite
        var __DFSprite__cs__6 = __DFPanel__cs__9.AddControl<dfSprite>();
        __DFSprite__cs__6.IsInteractive = false;
        __DFSprite__cs__6.Atlas = __atlas__cs__0;
        __DFSprite__cs__6.AllowSignalEvents = false;
        __DFSprite__cs__6.name = "challengeHintTail";
        __DFSprite__cs__6.SpriteName = "hint-tail";
        __DFSprite__cs__6.RelativePosition = new UnityEngine.Vector3((float) 30, (float) -15);

        // dfLabel
        var __DFLabel__cs__17 = __DFPanel__cs__9.AddControl<dfLabel>();
        __DFLabel__cs__17.IsInteractive = false;
        __DFLabel__cs__17.Atlas = __atlas__cs__0;
        // A third font, loaded and cast the same way as the others.
        dfFontBase __font__cs__2 = (UnityEngine.Resources.Load("UI/SpeechBubbleFont") as UnityEngine.GameObject).GetComponent<dfFontBase>();
        __DFLabel__cs__17.Font = __font__cs__2;
        __DFLabel__cs__17.AllowSignalEvents = false;
        __DFLabel__cs__17.AutoSize = false;
        __DFLabel__cs__17.Color = new UnityEngine.Color32(0, 0, 0, 0);
        __DFLabel__cs__17.DisabledColor = new UnityEngine.Color32(0, 0, 0, 0);
        __DFLabel__cs__17.Outline = false;
        __DFLabel__cs__17.OutlineSize = 2;
        __DFLabel__cs__17.OutlineColor = new UnityEngine.Color32(255, 93, 150, 255);
        __DFLabel__cs__17.name = "challengeHintLabel";
        __DFLabel__cs__17.AutoHeight = true;
        // Word wrap with AutoHeight makes the label's height follow the wrapped text inside its
        // 15-pixel padding.
        __DFLabel__cs__17.WordWrap = true;
        __DFLabel__cs__17.Padding = new UnityEngine.RectOffset(15, 15, 15, 15);
        __DFLabel__cs__17.RelativePosition = new UnityEngine.Vector3((float) 0, (float) 0);
        // Root is set only after the tree is complete. OnClosed checks it for null before hiding
        // it.
        Root = __DFPanel__cs__0;
        }
    }

    #endregion
}
