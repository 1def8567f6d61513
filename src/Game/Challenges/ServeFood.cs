/*
 * Counts served customers whose ordered food matches either a food id or a set of food feature
 * flags, chosen by the type of the second arg. An optional third arg equal to "true" makes it a
 * streak, so a non-matching serving resets the count; otherwise non-matches are ignored. Progress
 * is the count over the target; for example, args of 3, a feature and "true" give 2/3 after two
 * matches, then 0 after a miss.
 */
namespace Game.Challenges {

    using System;

    using Characters;
    using Configs;
    using Core;

    public class ServeFood : ChallengeBase {

        private readonly int amountToServe;
        private readonly string foodId;
        private readonly FoodFeature feature;
        private readonly bool inARow;

        private int amountServed;

        public ServeFood(ChallengeConfig config, LocationLogic locationLogic)
            : base(config, locationLogic) {

            var args = config.Args;
            // Slot 0 must be the int target; slot 1 is checked below; slot 2, if present, must be
            // a string.
            if (args.Count < 2
                || !(args[0] is int)
                || (args.Count > 2 && !(args[2] is string))) {

                throw new ArgumentException("Invalid args");
            }

            this.amountToServe = (int)args[0];
            // A string in slot 1 selects matching by exact food id, and a FoodFeature selects
            // matching by feature flags; any other type is rejected.
            if (args[1] is string) {
                this.foodId = (string)args[1];
                this.feature = FoodFeature.None;
            }
            else if (args[1] is FoodFeature) {
                this.foodId = null;
                this.feature = (FoodFeature)args[1];
            }
            else {
                throw new ArgumentException("Invalid args");
            }

            // Only the exact string "true" enables streak mode; any other string leaves it off.
            this.inARow = (args.Count <= 2 ? false : (string)args[2] == "true");

            this.Label = MakeLabel(this.IsCompleted, this.amountServed, this.amountToServe);
        }

        protected override void OnProgressChanged() {
            this.Label = MakeLabel(this.IsCompleted, this.amountServed, this.amountToServe);
        }

        public override void CustomerServed(CustomerLogic customerLogic) {
            if (this.IsCompleted) {
                return;
            }

            // The food config is looked up even when matching by id, where only the feature branch
            // uses it.
            FoodConfig foodConfig = ConfigFactory.Instance.GetConfig<FoodConfig>(customerLogic.FoodId);
            // In feature mode every required flag must be in the food's feature flags, so
            // FoodFeature.None matches any food.
            if ((this.foodId != null && customerLogic.FoodId == this.foodId)
                || (this.foodId == null && (this.feature & foodConfig.Feature) == this.feature)) {

                ++this.amountServed;
            }
            else if (this.inARow) {
                this.amountServed = 0;
            }

            this.Progress = this.amountServed / (float)this.amountToServe;
        }
    }
}
