/*
 * Shows a "your present" popup that displays one reward and grants it when the claim button is
 * pressed. A constructor plays a sound, builds the control tree in InitializeControl, fills the
 * controls through Setup or SetupReward, and then calls Open. Later code looks up each control by
 * the name string given to it during construction. OnClick decides what happens from the reward
 * type held in rewardConfig. Crystals are credited partway through a tween sequence, and that
 * sequence also closes the popup. Avatar items are written to the user profile at once, and the
 * popup then closes with AvatarPropClaimedResult.
 */
using System;
using Configs;
using UnityEngine;

namespace UI
{
    [UILayout("reward_popup")]
    public class RewardPopup : UIPopupBase
    {
        /// <summary>
        /// Passed to Close only after an avatar reward has been claimed, so the caller can tell
        /// that case apart from a plain close.
        /// </summary>
        public static readonly CloseResult AvatarPropClaimedResult = new CloseResult("avatarPropClaimed");

        /// <summary>
        /// This is null when the parameterless constructor is used. SetupReward and OnClick both
        /// check for null before reading it.
        /// </summary>
        private RewardConfig rewardConfig;
        /// <summary>
        /// Holds the dress-up category for avatar rewards and null for any other reward type.
        /// ClaimAvatarProp reads it later.
        /// </summary>
        private AvatarPropType? avatarPropType;

        /// <summary>
        /// Order matters here. The config and avatarPropType must be set before Setup reads them,
        /// and the controls must exist before Setup looks them up by name.
        /// </summary>
        public RewardPopup(string rewardConfigId) : base(true)
        {
            Sounds.SoundManager.Instance.PlayFx("SoundFx/your_present_popup", false);
            rewardConfig = ConfigFactory.Instance.GetConfig<RewardConfig>(rewardConfigId);
            avatarPropType = RewardTypeToAvatarPropType(rewardConfig.Type);

            InitializeControl();
            Setup();
            Open(0f);
        }

        /// <summary>
        /// Shows a fixed free-booster presentation without a config. rewardConfig stays null, so
        /// the description label is hidden and the claim button simply closes the popup.
        /// </summary>
        public RewardPopup() : base(true)
        {
            Sounds.SoundManager.Instance.PlayFx("SoundFx/your_present_popup", false);

            InitializeControl();
            rewardConfig = null;
            // Setup is not called on this path, so the burst control is passed to RotateControl
            // here directly.
            RotateControl(this.Find("rewardBurstEffect"));
            SetupReward(Localization.LocalizationManager.String("CLAIM"), "Icons/Extra/reward_present",
                Localization.LocalizationManager.String("FREE_BOOSTER"));

            Open(0f);
        }

        /// <summary>
        /// Each supported classification uses the same layout. Any other value throws before a
        /// control is created.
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
        /// Builds the full-screen root panel, the background overlay and a centered 500×400
        /// container that holds every named control. Each "* 100f/100f" factor leaves its value
        /// unchanged.
        /// </summary>
        void __InitializeControl_Universal()
        {
            var panel = UIManager.Instance.AddControl<dfPanel>();
            var atlas = (Resources.Load("UI/UIAtlas") as UnityEngine.GameObject).GetComponent<dfAtlas>();
            panel.Atlas = atlas;
            panel.AllowSignalEvents = false;
            panel.name = "rewardPopup";
            panel.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100f/100f;
            panel.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100f/100f;
            panel.RelativePosition = new Vector3(0f * 100f/100f, 0f * 100f/100f);

            var sprite = panel.AddControl<dfSlicedSprite>();
            sprite.Atlas = atlas;
            sprite.AllowSignalEvents = false;
            sprite.SpriteName = "background-3";
            sprite.name = "overlay";
            sprite.Width = panel.Width * 100f/100f;
            sprite.Height = panel.Height * 100f/100f;
            sprite.RelativePosition = new Vector3(0f * 100f/100f, 0f * 100f/100f);

            var mainContainer = panel.AddControl<dfPanel>();
            mainContainer.Atlas = atlas;
            mainContainer.AllowSignalEvents = false;
            mainContainer.name = "mainContainer";
            mainContainer.Width = 500f;
            mainContainer.Height = 400f;
            mainContainer.Pivot = dfPivotPoint.MiddleCenter;
            // Centers the container on the screen. For example, a classified width of 1024 gives
            // an x of (1024 − 500) / 2 = 262.
            mainContainer.RelativePosition = new Vector3((panel.Width - mainContainer.Width) / 2f, (panel.Height - mainContainer.Height) / 2f);

            var windowBackground = mainContainer.AddControl<UIWindowBackground>();
            windowBackground.Atlas = atlas;
            var font = (Resources.Load("UI/WalibiHolland-38") as UnityEngine.GameObject).GetComponent<dfFontBase>();
            windowBackground.Font = font;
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
            // The header text is localized once, at build time.
            windowBackground.HeaderText = Localization.LocalizationManager.Instance.GetString("YOUR_PRESENT");
            windowBackground.Anchor = dfAnchorStyle.All;
            windowBackground.Width = mainContainer.Width * 100f/100f;
            windowBackground.Height = mainContainer.Height * 100f/100f;
            windowBackground.RelativePosition = new Vector3(0f * 100f/100f, 0f * 100f/100f);

            var burstEffect = mainContainer.AddControl<dfSprite>();
            burstEffect.IsInteractive = false;
            burstEffect.Atlas = atlas;
            burstEffect.AllowSignalEvents = false;
            burstEffect.name = "rewardBurstEffect";
            burstEffect.SpriteName = "effect-burst";
            // The burst is centered in the container and raised by 30, which is the same offset
            // used for the reward icon, so the two overlap. The position is computed from the
            // sprite's size before the 3.5× scale is applied.
            burstEffect.RelativePosition = new Vector3((mainContainer.Width - burstEffect.Width) / 2f, (mainContainer.Height - burstEffect.Height) / 2f + -30f);
            burstEffect.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);

            var titleText = mainContainer.AddControl<dfLabel>();
            titleText.IsInteractive = false;
            titleText.Atlas = atlas;
            titleText.Font = font;
            titleText.AllowSignalEvents = false;
            titleText.AutoSize = false;
            titleText.Color = new Color32(255, 246, 110, 255);
            titleText.DisabledColor = new Color32(255, 246, 110, 255);
            titleText.Outline = true;
            titleText.OutlineSize = 2;
            titleText.OutlineColor = new Color32(255, 93, 150, 255);
            titleText.name = "titleLabel";
            titleText.WordWrap = true;
            titleText.AutoHeight = true;
            titleText.TextAlignment = UnityEngine.TextAlignment.Center;
            // 40 units of margin on each side leave a width of 500 − 80 = 420.
            titleText.Width = mainContainer.Width - 40f - 40f;
            titleText.RelativePosition = new Vector3(40f, 50f, 0f);

            var descriptionText = mainContainer.AddControl<dfLabel>();
            descriptionText.IsInteractive = false;
            descriptionText.Atlas = atlas;
            var font2 = (Resources.Load("UI/WalibiHolland-24") as UnityEngine.GameObject).GetComponent<dfFontBase>();
            descriptionText.Font = font2;
            descriptionText.AllowSignalEvents = false;
            descriptionText.AutoSize = false;
            descriptionText.Color = new Color32(255, 246, 110, 255);
            descriptionText.DisabledColor = new Color32(255, 246, 110, 255);
            descriptionText.Outline = true;
            descriptionText.OutlineSize = 2;
            descriptionText.OutlineColor = new Color32(255, 93, 150, 255);
            descriptionText.name = "descriptionLabel";
            descriptionText.WordWrap = true;
            descriptionText.AutoHeight = true;
            descriptionText.TextAlignment = UnityEngine.TextAlignment.Center;
            descriptionText.Width = mainContainer.Width - 40f - 40f;
            // The y value uses the label's height at construction time, before any text is
            // assigned. It places the label 105 units above the container's bottom edge.
            descriptionText.RelativePosition = new Vector3(40f, mainContainer.Height - descriptionText.Height - 105f);

            var rewardIcon = mainContainer.AddControl<dfTextureSprite>();
            rewardIcon.AllowSignalEvents = false;
            rewardIcon.name = "rewardIcon";
            rewardIcon.Width = 256f;
            rewardIcon.Height = 256f;
            // The icon is centered and raised by 30, at x = (500 − 256) / 2 = 122 and y = (400 −
            // 256) / 2 − 30 = 42.
            rewardIcon.RelativePosition = new Vector3((mainContainer.Width - rewardIcon.Width) / 2f, (mainContainer.Height - rewardIcon.Height) / 2f + -30f);

            var claimButton = mainContainer.AddControl<UITextButton>();
            claimButton.Atlas = atlas;
            var font3 = (Resources.Load("UI/WalibiHolland-32") as UnityEngine.GameObject).GetComponent<dfFontBase>();
            claimButton.Font = font3;
            claimButton.AllowSignalEvents = false;
            claimButton.TextColor = new Color32(255, 246, 110, 255);
            claimButton.TextOutline = true;
            claimButton.TextOutlineSize = 2;
            claimButton.TextOutlineColor = new Color32(255, 93, 150, 255);
            claimButton.BackgroundSprite = "button-oval-skin-up";
            claimButton.PressedSprite = "button-oval-skin-down";
            claimButton.Padding = new RectOffset(30, 30, 4, 0);
            claimButton.name = "claimButton";
            claimButton.Anchor = dfAnchorStyle.CenterHorizontal;
            claimButton.Pivot = dfPivotPoint.MiddleCenter;
            // The button sits 8 units above the container's bottom edge. Its x value is 0 and it
            // is given a CenterHorizontal anchor.
            claimButton.RelativePosition = new Vector3(0f, mainContainer.Height - claimButton.Height - 8f);

            var crystalCounter = mainContainer.AddControl<dfPanel>();
            crystalCounter.IsInteractive = false;
            crystalCounter.Atlas = atlas;
            crystalCounter.AllowSignalEvents = false;
            crystalCounter.name = "crystalCounter";
            crystalCounter.Width = 200f;
            crystalCounter.Height = 80f;
            crystalCounter.Pivot = dfPivotPoint.MiddleCenter;
            // The counter stays hidden until ClaimCrystals reveals it. It sits where the claim
            // button is, at x = (500 − 200) / 2 = 150 and y = 400 − 80 − 8 = 312.
            crystalCounter.IsVisible = false;
            crystalCounter.RelativePosition = new Vector3((mainContainer.Width - crystalCounter.Width) / 2f, mainContainer.Height - crystalCounter.Height - 8f);

            var crystalBackground = crystalCounter.AddControl<dfSlicedSprite>();
            crystalBackground.Atlas = atlas;
            crystalBackground.AllowSignalEvents = false;
            crystalBackground.SpriteName = "button-oval-skin-up";
            crystalBackground.Width = crystalCounter.Width * 100f/100f;
            crystalBackground.RelativePosition = new Vector3(0f * 100f/100f, 0f * 100f/100f);

            var crystalIcon = crystalCounter.AddControl<SpriteGlintFx>();
            crystalIcon.IsInteractive = false;
            crystalIcon.Atlas = atlas;
            crystalIcon.AllowSignalEvents = false;
            crystalIcon.SpriteName = "icon-crystal";
            crystalIcon.RelativePosition = new Vector3(-4f, 10f, 0f * 100f/100f);

            var crystalAmountLabel = crystalCounter.AddControl<dfLabel>();
            crystalAmountLabel.IsInteractive = false;
            crystalAmountLabel.Atlas = atlas;
            crystalAmountLabel.Font = font3;
            crystalAmountLabel.AllowSignalEvents = false;
            crystalAmountLabel.AutoSize = true;
            crystalAmountLabel.Color = new Color32(255, 246, 110, 255);
            crystalAmountLabel.DisabledColor = new Color32(255, 246, 110, 255);
            crystalAmountLabel.Outline = true;
            crystalAmountLabel.OutlineSize = 2;
            crystalAmountLabel.OutlineColor = new Color32(255, 93, 150, 255);
            crystalAmountLabel.name = "crystalAmountLabel";
            // SubscribeToFundsChange receives this label in ClaimCrystals.
            crystalAmountLabel.RelativePosition = new Vector3(50f, 27f, 0f * 100f/100f);

            // Root is assigned only after the whole tree has been built.
            Root = panel;
        }

        /// <summary>
        /// Starts the burst rotation and then fills the controls according to the reward type. A
        /// type not listed in the switch leaves the button, icon and labels without content.
        /// </summary>
        private void Setup()
        {
            RotateControl(this.Find("rewardBurstEffect"));

            switch (rewardConfig.Type)
            {
                case RewardType.Crystals:
                    SetupCrystals();
                    break;
                case RewardType.AvatarBody:
                    SetupAvatarBody();
                    break;
                case RewardType.AvatarHeadwear:
                case RewardType.AvatarHeadAccessory:
                case RewardType.AvatarNeckwear:
                case RewardType.AvatarFootwear:
                    SetupAvatarProp();
                    break;
            }
        }

        private void SetupCrystals()
        {
            // The crystal amount from the config is passed into the localized reward string.
            SetupReward(Localization.LocalizationManager.String("CLAIM"), "Icons/Extra/reward_crystals", Localization.LocalizationManager.String("CRYSTALS_REWARD", rewardConfig.Amount));
        }

        /// <summary>
        /// A body reward resolves its icon through AvatarBodyConfig, while the other avatar types
        /// use AvatarPropConfig.
        /// </summary>
        private void SetupAvatarBody()
        {
            // The current profile's IsMale flag picks which of the two config ids to show.
            var avatarPropId = Saves.UserProfile.Current.IsMale ? rewardConfig.MaleAvatarPropId : rewardConfig.FemaleAvatarPropId;
            var avatarBodyConfig = ConfigFactory.Instance.GetConfig<AvatarBodyConfig>(avatarPropId);
            // Avatar rewards set an empty title.
            SetupReward(Localization.LocalizationManager.String("TRY_ON"), avatarBodyConfig.IconTextureId, string.Empty);
        }

        private void SetupAvatarProp()
        {
            var avatarPropId = Saves.UserProfile.Current.IsMale ? rewardConfig.MaleAvatarPropId : rewardConfig.FemaleAvatarPropId;
            var avatarPropConfig = ConfigFactory.Instance.GetConfig<AvatarPropConfig>(avatarPropId);
            SetupReward(Localization.LocalizationManager.String("TRY_ON"), avatarPropConfig.IconTextureId, string.Empty);
        }

        /// <summary>
        /// Fills the shared controls. The description is treated as a localization key and is shown
        /// only when a config exists and its description is not empty. Otherwise the description
        /// label is hidden.
        /// </summary>
        private void SetupReward(string claimButtonText, string iconTextureId, string titleText)
        {
            Find<UITextButton>("claimButton").Text = claimButtonText;
            Find<dfTextureSprite>("rewardIcon").Texture = Assets.ResourceCache.GetAsset(iconTextureId) as Texture;
            Find<dfLabel>("titleLabel").Text = titleText;
            if (rewardConfig != null && !string.IsNullOrEmpty(rewardConfig.Description))
            {
                Find<dfLabel>("descriptionLabel").Text = Localization.LocalizationManager.String(rewardConfig.Description);
            }
            else
            {
                Find<dfLabel>("descriptionLabel").IsVisible = false;
            }
        }

        /// <summary>
        /// Only the claim button is handled. The crystal path does not close the popup here because
        /// its tween sequence closes it later.
        /// </summary>
        protected override void OnClick(dfControl source)
        {
            if (source.name == "claimButton")
            {
                // This is the free-booster case from the parameterless constructor. There is
                // nothing to grant, so the popup just closes.
                if (rewardConfig == null)
                {
                    Close();
                    return;
                }

                switch (rewardConfig.Type)
                {
                    case RewardType.Crystals:
                        ClaimCrystals();
                        break;
                    case RewardType.AvatarBody:
                    case RewardType.AvatarHeadwear:
                    case RewardType.AvatarHeadAccessory:
                    case RewardType.AvatarNeckwear:
                    case RewardType.AvatarFootwear:
                        // The profile is updated before Close, so the item is already stored when
                        // the caller receives AvatarPropClaimedResult.
                        ClaimAvatarProp();
                        Close(AvatarPropClaimedResult);
                        break;
                }
            }
        }

        /// <summary>
        /// Swaps the claim button for the crystal counter with animation and then closes the popup.
        /// The button is disabled first so it cannot be clicked again while the sequence runs.
        /// </summary>
        private void ClaimCrystals()
        {
            Find("claimButton").IsEnabled = false;
            SubscribeToFundsChange(null, this.Find("crystalAmountLabel") as dfLabel);
            var scaleToHideTweenOptions = new Holoville.HOTween.TweenParms()
                .Prop("localScale", new Vector3(1f, 0f, 1f))
                .Ease(Holoville.HOTween.EaseType.EaseInCirc);
            var scaleToShowTweenOptions = new Holoville.HOTween.TweenParms()
                .Prop("localScale", Vector3.one)
                .Ease(Holoville.HOTween.EaseType.EaseOutCirc);

            var crystalCounter = Find("crystalCounter");
            crystalCounter.IsVisible = true;
            // The counter starts with a y-scale of 0 so the show tween can grow it from nothing
            // back to Vector3.one.
            crystalCounter.transform.localScale = new Vector3(1f, 0f, 1f);
            // The steps run in order. The button collapses over 0.2 s, the counter expands over
            // 0.2 s, the crystals are credited, there is a 2 s wait, and then Close runs. That is
            // about 2.4 s in total. AutoKill(true) is set on the sequence.
            var sequence = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().AutoKill(true));
            sequence.Append(Holoville.HOTween.HOTween.To(Find("claimButton").transform, .2f, scaleToHideTweenOptions));
            sequence.Append(Holoville.HOTween.HOTween.To(crystalCounter.transform, .2f, scaleToShowTweenOptions));
            sequence.AppendCallback(OnCrystalCounterInTweenCompleted);
            sequence.AppendInterval(2f);
            sequence.AppendCallback(Close);
            sequence.Play();
        }

        private void OnCrystalCounterInTweenCompleted()
        {
            // This runs only from the tween sequence, after the counter has become visible. The
            // configured amount is added to the profile's existing crystal total.
            Saves.UserProfile.Current.CrystalAmount += rewardConfig.Amount;
        }

        /// <summary>
        /// Grants the item in both its male and female variants, not only the one that matches the
        /// current profile. It then points dress-up at the variant that matches the profile and
        /// unlocks dress-up.
        /// </summary>
        private void ClaimAvatarProp()
        {
            Saves.UserProfile.Current.SetItemAmount(rewardConfig.MaleAvatarPropId, 1);
            Saves.UserProfile.Current.SetItemAmount(rewardConfig.FemaleAvatarPropId, 1);
            // The Body fallback is used only if avatarPropType is null. Each avatar reward type
            // handled in OnClick maps to a value, so the fallback is not reached on that path.
            Saves.UserProfile.Current.OpenAvatarPropTypeInDressUp = avatarPropType ?? AvatarPropType.Body;
            Saves.UserProfile.Current.OpenAvatarPropIdInDressUp = Saves.UserProfile.Current.IsMale ? rewardConfig.MaleAvatarPropId : rewardConfig.FemaleAvatarPropId;
            Saves.UserProfile.Current.IsDressUpUnlocked = true;
        }

        /// <summary>
        /// Converts the five avatar reward types to their dress-up categories. Any other type, such
        /// as Crystals, returns null.
        /// </summary>
        private static AvatarPropType? RewardTypeToAvatarPropType(RewardType rewardType)
        {
            switch (rewardType)
            {
                case RewardType.AvatarBody:
                    return AvatarPropType.Body;
                case RewardType.AvatarFootwear:
                    return AvatarPropType.Footwear;
                case RewardType.AvatarHeadAccessory:
                    return AvatarPropType.HeadAccessory;
                case RewardType.AvatarHeadwear:
                    return AvatarPropType.Headwear;
                case RewardType.AvatarNeckwear:
                    return AvatarPropType.Neckwear;
            }

            return null;
        }
    }
}
