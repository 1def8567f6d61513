/*
 * Booster without a countdown that calls the table layout's AutoPickUpMoney on every Update, then
 * raises Updated.
 */
using Configs;
using Game.Core;
using Gfx;
using UnityEngine;

namespace Game.Boosters {
    public class CashPicker : BoosterBase {

        public CashPicker(BoosterConfig config, LocationLogic locationLogic) : base(config, locationLogic) { }

        public override void Update() {
            LocationLogic.TableLayout.AutoPickUpMoney();
            base.Update();
        }
    }
}
