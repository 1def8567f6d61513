/*
 * Base for location challenges. It stores the config and location and offers empty hooks for
 * start, per-frame update and customer or waiter events. It also tracks a progress value from 0 to
 * 1. Setting Progress clamps the value, lets the subclass refresh Label through OnProgressChanged,
 * then raises ProgressChanged.
 */
using System;
using Game.Characters;
using Configs;
using Game.Core;
using Gfx;
using Sounds;
using UnityEngine;

namespace Game.Challenges {
    public abstract class ChallengeBase {

        private float progress;

        public ChallengeBase(ChallengeConfig config, LocationLogic locationLogic) {
            Config = config;
            LocationLogic = locationLogic;
            Label = string.Empty;
            CustomerPatienceModifier = 1.0f;
        }

        public event EventHandler ProgressChanged;

        public virtual void Start() { }

        public virtual void Update() { }

        public virtual void CustomerServed(CustomerLogic customerLogic) { }

        public virtual void CustomerGroupSeated(ICustomerGroup customerGroup) { }

        public virtual void WaiterArrivedAtTable(LocationItems.TableLogic tableLogic) { }

        public float Progress {
            get {
                return progress;
            }
            protected set {
                if(progress != value) {
                    progress = Mathf.Clamp01(value);
                    OnProgressChanged();
                    ProgressChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected virtual void OnProgressChanged() { }

        public string Label { get; protected set; }

        public bool IsCompleted {
            get {
                // Exact comparison, reached when a subclass sets 1 or more because the setter
                // clamps, e.g. 250 of 200 gives 1.25, stored as 1.
                return progress == 1.0f;
            }
        }

        public float CustomerPatienceModifier { get; protected set; }

        public LocationLogic LocationLogic { get; private set; }

        public ChallengeConfig Config { get; private set; }

        public static string MakeLabel(bool isCompleted, int amount, int targetAmount) {
            if(isCompleted) {
                return string.Empty;
            }
            // Examples: nothing done gives "x5", two done gives "2/5", completed gives an empty
            // label.
            return amount == 0 ? "x" + targetAmount : amount + "/" + targetAmount;
        }
    }
}
