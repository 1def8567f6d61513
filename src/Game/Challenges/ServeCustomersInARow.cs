/*
 * Counts consecutive served customers whose config features contain every flag of an optional
 * required feature. A served customer without those flags resets the streak to zero. Progress is
 * the streak over the target; for example, a target of 4 after 3 matches followed by a mismatch
 * drops from 0.75 to 0. With no feature configured, every served customer counts and the streak
 * never resets.
 */
namespace Game.Challenges {

    using System;

    using Characters;
    using Configs;
    using Core;

    public class ServeCustomersInARow : ChallengeBase {

        private readonly int amountToServe;
        private readonly CharacterFeature feature;
        private int amountServed;

        public ServeCustomersInARow(ChallengeConfig config, LocationLogic locationLogic)
            : base(config, locationLogic) {

            var args = config.Args;
            // Slot 0 must be the int streak length; slot 1, if present, must be a
            // CharacterFeature.
            if (args.Count < 1
                || !(args[0] is int)
                || (args.Count >= 2 && !(args[1] is CharacterFeature))) {

                throw new ArgumentException("Invalid args");
            }
            this.amountToServe = (int)args[0];
            this.feature = args.Count >= 2 ? (CharacterFeature)args[1] : CharacterFeature.None;

            this.Label = MakeLabel(this.IsCompleted, this.amountServed, this.amountToServe);
        }

        protected override void OnProgressChanged() {
            this.Label = MakeLabel(this.IsCompleted, this.amountServed, this.amountToServe);
        }

        public override void CustomerServed(CustomerLogic customerLogic) {
            if (this.IsCompleted) {
                return;
            }

            // The mask test needs all required flags: with a required feature of A plus B, a
            // customer with only A fails and resets the streak.
            if (this.feature == CharacterFeature.None || (feature & customerLogic.Config.Feature) == feature) {
                ++this.amountServed;
            }
            else {
                this.amountServed = 0;
            }

            this.Progress = this.amountServed / (float)this.amountToServe;
        }
    }
}
