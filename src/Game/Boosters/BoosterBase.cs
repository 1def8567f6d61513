/*
 * Holds the state every booster shares: its config, the location it acts on, and effect values.
 * Those values start neutral (modifier 1, no extra price, time or customer groups, no forced food
 * id), and subclasses overwrite them to describe their effect.
 */
using System;
using Configs;
using UnityEngine;

namespace Game.Boosters {

    public abstract class BoosterBase {

        public BoosterBase(BoosterConfig config, Core.LocationLogic locationLogic) {
            Config = config;
            LocationLogic = locationLogic;
            CustomerPatienceModifier = 1.0f;
            AddFoodPrice = 0;
            ExtraTime = 0.0f;
            ExtraCustomerGroupCount = 0;
            NextFoodId = null;
        }

        public event EventHandler Updated;

        /// <summary>
        /// Raises Updated only when a handler is attached; overrides call this after their own
        /// per-frame work.
        /// </summary>
        public virtual void Update() {
            if(Updated != null) {
                Updated.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void Deactivate() { }

        public Core.LocationLogic LocationLogic { get; private set; }

        public BoosterConfig Config { get; private set; }

        public float CustomerPatienceModifier { get; protected set; }

        public int AddFoodPrice { get; protected set; }

        public float ExtraTime { get; protected set; }

        public int ExtraCustomerGroupCount { get; protected set; }

        public string NextFoodId { get; protected set; }
    }
}
