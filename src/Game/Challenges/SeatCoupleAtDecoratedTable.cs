/*
 * Counts customer groups containing both a male and a female member that are seated at a decorated
 * table. When the challenge starts, decorated tables that are active in the scene get a star flow
 * effect to mark them. Each qualifying seating adds one to the count, and the count is never
 * reset. Progress is the count over the configured target; for example, a target of 4 after 2
 * couples gives 0.5. Nothing more is counted once the challenge is complete.
 */
namespace Game.Challenges {

    using System;
    using System.Collections.Generic;
    using UnityEngine;

    using Characters;
    using Configs;
    using Core;
    using LocationItems;

    public class SeatCoupleAtDecoratedTable : ChallengeBase {

        private readonly int amountToSeat;
        private int amountSeated;

        public SeatCoupleAtDecoratedTable(ChallengeConfig config, LocationLogic locationLogic)
            : base(config, locationLogic) {

            var args = config.Args;
            // Args must hold the number of couples to seat as an int in slot 0.
            if (args.Count < 1 || !(args[0] is int)) {
                throw new ArgumentException("Invalid args");
            }
            this.amountToSeat = (int)args[0];

            this.Label = MakeLabel(
                this.IsCompleted,
                this.amountSeated,
                this.amountToSeat);
        }

        public override void Start() {
            IList<GameObject> tables = LocationLogic.TableLayout.Tables;
            for (int i = 0; i < tables.Count; ++i) {
                TableLogic tableLogic = tables[i].GetComponent<TableLogic>();
                // Inactive tables are skipped even when decorated, so hidden tables get no star
                // flow.
                if (tableLogic.IsDecorated && tables[i].activeInHierarchy) {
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

            // A group counts only if it has both features, so a group of only men or only women at
            // a decorated table adds nothing.
            if (customerGroup.Table.IsDecorated
                && customerGroup.HasFeature(CharacterFeature.Male)
                && customerGroup.HasFeature(CharacterFeature.Female)) {

                ++this.amountSeated;
                this.Progress = this.amountSeated / (float)this.amountToSeat;
            }
        }
    }
}
