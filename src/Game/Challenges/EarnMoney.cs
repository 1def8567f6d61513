/*
 * Challenge completed by reaching a money target during the day, optionally counting only when no
 * boosters are present at Start.
 */
using System;
using Configs;
using Game.Core;

namespace Game.Challenges {
    public class EarnMoney : ChallengeBase {

        private readonly int moneyToEarn;

        private readonly bool restrictBoosters;

        private int moneyEarned;

        private bool isActive = true;

        public EarnMoney(ChallengeConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            var args = config.Args;
            if(args.Count < 1 || !(args[0] is int) || (args.Count >= 2 && !(args[1] is string))) {
                throw new ArgumentException("Invalid args");
            }
            moneyToEarn = (int)args[0];
            // Only the exact string "true" turns the restriction on; any other second arg leaves
            // it off.
            restrictBoosters = args.Count == 1 ? false : (string)args[1] == "true";
            Label = "x" + moneyToEarn;
        }

        public override void Start() {
            // A restricted challenge with any booster present stays inactive, so it never
            // progresses.
            isActive = !restrictBoosters || LocationLogic.Boosters.Count == 0;
        }

        public override void Update() {
            // Polls the location's total each frame and recomputes only on change, e.g. 150 of 200
            // gives progress 0.75.
            if(!IsCompleted && isActive && moneyEarned != LocationLogic.MoneyEarned) {
                moneyEarned = LocationLogic.MoneyEarned;
                Progress = (float)moneyEarned / (float)moneyToEarn;
            }
        }
    }
}
