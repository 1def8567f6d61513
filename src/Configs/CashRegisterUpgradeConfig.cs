using UnityEngine;


namespace Configs
{
    public class CashRegisterUpgradeConfig : UpgradeConfig
    {
        public CashRegisterUpgradeConfig()
        {
        }

        /// <summary>
        /// Label and effect positions, in the same vector form as the config file, for this upgrade
        /// level.
        /// </summary>
        public Vector3 MoneyGoalLabelPosition { get; private set; }

        public Vector3 MoneyGoalLabelDirection { get; private set; }

        public Vector3 MoneyEarnedLabelPosition { get; private set; }

        public Vector3 MoneyEarnedLabelDirection { get; private set; }

        public Vector3 EarnedEffectEndPosition { get; private set; }
    }
}
