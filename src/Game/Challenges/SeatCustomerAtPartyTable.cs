/*
 * Counts customer groups seated at party tables, optionally only those with a configured character
 * feature. Start marks every party table with a star flow effect, with no check on whether the
 * table is active. Each qualifying seating adds one to the count, which is never reset. Progress
 * is the count over the target; for example, a target of 3 after 1 qualifying group gives about
 * 0.33. The label is refreshed on every progress change.
 */
namespace Game.Challenges {

    using System;
    using UnityEngine;
    using System.Collections.Generic;

    using Characters;
    using Configs;
    using Core;
    using LocationItems;

    public class SeatCustomerAtPartyTable : ChallengeBase {

        private readonly int amountToSeat;
        /// <summary>
        /// CharacterFeature.None, used when args give no second value, means any group at a party
        /// table counts.
        /// </summary>
        private readonly CharacterFeature feature;
        private int amountSeated;

        public SeatCustomerAtPartyTable(ChallengeConfig config, LocationLogic locationLogic)
            : base(config, locationLogic) {

            var args = config.Args;
            // Slot 0 must be the int target; slot 1, if present, must be a CharacterFeature.
            if (args.Count < 1
                || !(args[0] is int)
                || (args.Count >= 2 && !(args[1] is CharacterFeature))) {

                throw new ArgumentException("Invalid args");
            }
            this.amountToSeat = (int)args[0];
            this.feature = args.Count >= 2 ? (CharacterFeature)args[1] : CharacterFeature.None;

            this.Label = MakeLabel(
                this.IsCompleted,
                this.amountSeated,
                this.amountToSeat);
        }

        public override void Start() {
            IList<GameObject> tables = LocationLogic.TableLayout.Tables;
            for (int i = 0; i < tables.Count; ++i) {
                TableLogic tableLogic = tables[i].GetComponent<TableLogic>();
                if (tableLogic.IsParty) {
                    TableView tableView = tables[i].GetComponent<TableView>();
                    tableView.CreateStarFlow();
                }
            }
        }

        protected override void OnProgressChanged() {
            this.Label = MakeLabel(
                this.IsCompleted,
                this.amountSeated,
                this.amountToSeat);
        }

        public override void CustomerGroupSeated(ICustomerGroup customerGroup) {
            if (this.IsCompleted) {
                return;
            }

            // With no feature set, only the party-table test applies; otherwise the group must
            // also report having the feature.
            if (customerGroup.Table.IsParty
                && (this.feature == CharacterFeature.None || customerGroup.HasFeature(this.feature))) {

                ++this.amountSeated;
                this.Progress = this.amountSeated / (float)this.amountToSeat;
            }
        }
    }
}
