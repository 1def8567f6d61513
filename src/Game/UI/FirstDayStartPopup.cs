/*
 * Start-of-day popup for the first day: it clears all three booster ids in the current profile,
 * closes with PlayResult when playButton is clicked, and on close disables and hides the root
 * panel.
 */
namespace Game.UI {
    using Assets;

    using global::UI;

    using Localization;

    using Saves;

    using UnityEngine;

    [UILayout("first_day_start_popup")]
    public partial class FirstDayStartPopup : DayStartPopupBase {
        private dfLabel challengePrefixLabel;

        /// <summary>
        /// Runs after the base constructor has already built, set up and opened the popup.
        /// </summary>
        public FirstDayStartPopup() {
            UserProfile.Current.BoosterId_2 = null;

            UserProfile.Current.BoosterId_1 = UserProfile.Current.BoosterId_0 = null;
        }

        protected override void ProcessClick(dfControl source) {
            switch (source.name) {
                case "playButton":
                    Close(PlayResult);
                    break;
            }
        }

        protected override void OnClosed() {
            if(Root != null){
                Root.IsEnabled = Root.IsVisible = false;
            }
        }
    }
}
