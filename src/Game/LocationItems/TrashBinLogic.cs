/*
 * Game logic for a trash bin location item. It reads its upgrade config and exposes a single
 * target spot where characters stand. When a waiter arrives, it disposes of the carried food and
 * raises FoodDisposed with a penalty amount derived from the current upgrade's penalty percent.
 */
using Characters;
using Configs;
using Events;
using Game.Characters;
using UnityEngine;

namespace Game.LocationItems
{
    public class TrashBinLogic : 
        UpgradableItemLogic,
        ILocationPlaceLogic
    {
        #region Events
        public event System.EventHandler<EventArgs<int>> FoodDisposed;
        #endregion

        /// <summary>
        /// One-element array built in Setup from the current upgrade's TargetPosition and handed
        /// out as is by GetTargets and QueueMarkPosition; it is not rebuilt by ApplyUpgrade.
        /// </summary>
        private Vector3[] positions;
        
        #region Setup

        public override void Setup(string configId)
        {
            // Loads the config as TrashBinConfig, so the upgrade configs can be cast to
            // TrashBinUpgradeConfig below.
            this.Setup<TrashBinConfig>(configId);

            this.positions = new Vector3[]{
                (this.GetUpgradeConfig(false) as TrashBinUpgradeConfig).TargetPosition,
            };
        }
        #endregion

        #region Location Place Logic

        public Vector3 QueueMarkPosition
        {
            get { return this.positions[0]; }
        }

		public void GetTargets(CharacterLogic characterLogic, out Vector3[] positions, out Vector3[] directions)
		{
            positions = this.positions;
			// Null directions: the bin gives no facing for the arriving character.
			directions = null;
		}
        
		/// <summary>
		/// Only waiters are handled. The penalty is the disposed value times PenaltyPercent,
		/// rounded; for example, 40 × 0.25 gives 10. A returned value of zero or less raises no
		/// event.
		/// </summary>
		public void OnArrived(CharacterLogic characterLogic)
		{
            if (characterLogic is WaiterLogic)
            {
                int value = ((WaiterLogic)characterLogic).DisposeFood();
                if (value > 0)
                {
                    TrashBinUpgradeConfig upgradeConfig = this.GetUpgradeConfig(false) as TrashBinUpgradeConfig;
                    int trashAmount = Mathf.RoundToInt(value * upgradeConfig.PenaltyPercent);
                    this.FoodDisposed(this, new EventArgs<int>(trashAmount));
                }
            }
		}
        
		public void OnLeft(CharacterLogic characterLogic)
		{
		}
        #endregion
    }
}
