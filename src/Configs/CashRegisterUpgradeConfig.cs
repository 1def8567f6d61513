/*
 * Per-upgrade cash register data: positions and directions of the money goal and money earned
 * labels, and the end point of the earned effect.
 */
using UnityEngine;


namespace Configs
{
    public class CashRegisterUpgradeConfig : UpgradeConfig
    {
        public CashRegisterUpgradeConfig()
        {
        }

        public Vector3 MoneyGoalLabelPosition { get; set; }

        public Vector3 MoneyGoalLabelDirection { get; set; }

        public Vector3 MoneyEarnedLabelPosition { get; set; }

        public Vector3 MoneyEarnedLabelDirection { get; set; }

        public Vector3 EarnedEffectEndPosition { get; set; }
    }
}
