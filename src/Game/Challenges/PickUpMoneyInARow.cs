/*
 * Counts consecutive waiter visits to tables that had money on them. A visit to a table with no
 * money resets the streak to zero. Progress is the streak over the configured target; for example,
 * a target of 5 after 3 paying tables in a row gives 0.6. The label is rebuilt whenever Progress
 * changes.
 */
namespace Game.Challenges {
    using System;

    using Configs;
    using Game.Core;
    using Game.LocationItems;

    public class PickUpMoneyInARow : ChallengeBase {

        private readonly int amountToPickUp;
        private int amountPickedUp;

        public PickUpMoneyInARow(ChallengeConfig config, LocationLogic locationLogic)
            : base(config, locationLogic) {

            var args = config.Args;
            // Args must hold the target streak length as an int in slot 0.
            if (args.Count < 1 || !(args[0] is int)) {
                throw new ArgumentException("Invalid args");
            }
            this.amountToPickUp = (int)args[0];

            this.Label = MakeLabel(this.IsCompleted, this.amountPickedUp, this.amountToPickUp);
        }

        public override void WaiterArrivedAtTable(TableLogic tableLogic) {
            if (this.IsCompleted) {
                return;
            }

            if (tableLogic.MoneyAmount > 0) {
                ++this.amountPickedUp;
            }
            else {
                this.amountPickedUp = 0;
            }
            this.Progress = this.amountPickedUp / (float)this.amountToPickUp;
        }

        protected override void OnProgressChanged() {
            this.Label = MakeLabel(this.IsCompleted, this.amountPickedUp, this.amountToPickUp);
        }
    }
}
