using Configs;
using UnityEngine;

namespace Game.LocationItems
{
    /// <summary>
    /// Shows the day's money goal and the money earned on two 3D labels placed by the current
    /// upgrade config, and the goal or expert goal tab of the register model.
    /// </summary>
    public class CashRegisterView : UpgradableItemView
    {
        #region Fields
        private Label3D moneyGoalLabel;
        private Label3D moneyEarnedLabel;
        #endregion

        #region Setup

        /// <summary>
        /// Runs for a previewed upgrade too, so the labels follow the register's models.
        /// </summary>
        protected override void OnModelsCreated()
        {
            CashRegisterUpgradeConfig upgradeConfig = this.Logic.GetUpgradeConfig(false) as CashRegisterUpgradeConfig;
            if (this.moneyGoalLabel == null)
            {
                this.moneyGoalLabel = CreateLabel();
                this.moneyEarnedLabel = CreateLabel();
            }
            PlaceLabel(this.moneyGoalLabel, upgradeConfig.MoneyGoalLabelPosition, upgradeConfig.MoneyGoalLabelDirection);
            PlaceLabel(this.moneyEarnedLabel, upgradeConfig.MoneyEarnedLabelPosition, upgradeConfig.MoneyEarnedLabelDirection);
        }

        private Label3D CreateLabel()
        {
            GameObject go = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Props/Label3D");
            go.transform.parent = this.transform;
            Label3D.Setup(go, null, null, TextAlignment.Center, TextAnchor.MiddleCenter);
            return go.GetComponent<Label3D>();
        }

        private static void PlaceLabel(Label3D label, Vector3 position, Vector3 direction)
        {
            label.transform.position = position;
            label.transform.rotation = Quaternion.LookRotation(direction);
        }
        #endregion

        #region Properties

        public int MoneyGoal
        {
            set { this.moneyGoalLabel.Text = value.ToString(); }
        }

        public int MoneyEarned
        {
            set { this.moneyEarnedLabel.Text = value.ToString(); }
        }

        /// <summary>
        /// Where the coins of earned money fly to.
        /// </summary>
        public Vector3 EarnedEffectEndPosition
        {
            get { return (this.Logic.GetUpgradeConfig(false) as CashRegisterUpgradeConfig).EarnedEffectEndPosition; }
        }
        #endregion

        #region Tabs

        public void ShowGoalTab()
        {
            ShowTab(false);
        }

        public void ShowExpertGoalTab()
        {
            ShowTab(true);
        }

        /// <summary>
        /// The register model holds a "GoalTab" and an "ExpertGoalTab" child; one shows at a time.
        /// </summary>
        private void ShowTab(bool expertGoal)
        {
            Transform model = this.Models[0].transform;
            model.Find("GoalTab").gameObject.SetActive(!expertGoal);
            model.Find("ExpertGoalTab").gameObject.SetActive(expertGoal);
        }
        #endregion
    }
}
