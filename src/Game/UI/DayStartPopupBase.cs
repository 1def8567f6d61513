/*
 * Shows the start-of-day popup. The constructor builds the controls through InitializeControl,
 * fills them in Setup from the current profile's day and stage configs, and then opens after
 * OpenDelay. Every click goes to OnClick, which closes an open challenge hint, toggles the hint
 * for its button, and hands any other control to ProcessClick for subclasses. selectedBoosterIds
 * holds the booster state and is exposed read-only.
 */
namespace Game.UI {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Assets;

    using Configs;

    using UnityEngine;

    using global::UI;

    using Localization;

    using Saves;

    using Sounds;

    public abstract class DayStartPopupBase : UIPopupBase {
        private const float OpenDelay = 0.6f;

        public static readonly CloseResult UpgradeResult = new CloseResult("upgrade");
        public static readonly CloseResult PlayResult = new CloseResult("play");

        /// <summary>
        /// True while the challengeHint panel is shown; OnClick clears it on every click before it
        /// handles the source.
        /// </summary>
        private bool challengeHintIsVisible;

        /// <summary>
        /// Three booster id slots that subclasses can write; callers can only read them, through
        /// SelectedBoosterIds.
        /// </summary>
        protected readonly string[] selectedBoosterIds = new string[3];

        /// <summary>
        /// Order matters: Setup looks controls up by name, so InitializeControl must build them
        /// first. Both are virtual calls from a base constructor, so subclass overrides run before
        /// the subclass constructor body.
        /// </summary>
        public DayStartPopupBase() : base(false) {
            InitializeControl();
            Setup();
            Open(OpenDelay);
        }

        protected virtual void Setup() {
            SoundManager.Instance.PlayFx("SoundFx/day_start_popup", false);

            var userProfile = UserProfile.Current;
            var dayConfig = ConfigFactory.Instance.GetConfig<DayConfig>(userProfile.DayId);
            var stageConfig = ConfigFactory.Instance.GetConfig<GameStageConfig>(userProfile.StageId);

            try {
                // IndexOf gives -1 for a day that is not in the stage, so the header then reads
                // day 0; a day at index 2 reads day 3. Any exception falls back to an empty day
                // number.
                int currentDayIndex = stageConfig.DayIds.IndexOf(userProfile.DayId);
                var headerText = LocalizationManager.String("DAY_X_STARTS", currentDayIndex + 1);
                Find<UIWindowBackground>("windowBackground").HeaderText = headerText;
            } catch (Exception) {
                var headerText = LocalizationManager.String("DAY_X_STARTS", string.Empty);
                Find<UIWindowBackground>("windowBackground").HeaderText = headerText;
            }

            Find<dfLabel>("goalLabel").Text = dayConfig.Goal.ToString();
            Find<dfLabel>("expertGoalLabel").Text = dayConfig.ExpertGoal.ToString();

            var descriptionLabel = Find<dfLabel>("challengeDescriptionLabel");

            bool hintAvailable = false;
            if (dayConfig.Challenge == null) {
                descriptionLabel.Text = LocalizationManager.String("COMPLETE");
            } else {
                var description = LocalizationManager.String(dayConfig.Challenge.Description);
                descriptionLabel.Text = description;

                hintAvailable = !string.IsNullOrEmpty(dayConfig.Challenge.Hint);
            }

            var challengeHintButton = Find("challengeHintButton");
            challengeHintButton.IsVisible = hintAvailable;
            if (hintAvailable) {
                var hintLabel = Find<dfLabel>("challengeHintLabel");
                hintLabel.Text = LocalizationManager.String(dayConfig.Challenge.Hint);
                // The label wraps at its parent's width and grows in height, and the hint
                // background then takes the label's resulting size.
                hintLabel.Width = hintLabel.Parent.Width;
                Find("challengeHintBackground").Size = hintLabel.Size;

                PulseControl(challengeHintButton);
            }

            ScrollLabel(descriptionLabel, Find("challengeDescriptionContainer"));
        }

        protected sealed override void OnClick(dfControl source) {
            // The state is captured before it is cleared, so the hint button toggles: with the
            // hint open, a click closes it and it stays closed; with it closed, a click opens it.
            bool showChallengeHint = this.challengeHintIsVisible;
            if (this.challengeHintIsVisible) {
                Find("challengeHint").IsVisible = this.challengeHintIsVisible = false;
            }

            switch (source.name) {
                case "challengeHintButton":
                    if (!showChallengeHint) {
                        Find("challengeHint").IsVisible = this.challengeHintIsVisible = true;
                    }
                    break;
                default:
                    ProcessClick(source);
                    break;
            }
        }

        protected virtual void ProcessClick(dfControl source) {
        }

        public IList<string> SelectedBoosterIds {
            get {
                return new ReadOnlyCollection<string>(this.selectedBoosterIds);
            }
        }
    }
}
