/*
 * Visual side of a trash bin, built on the generic upgradable-item view. It adds a box collider
 * that is resized from the upgrade config whenever models are built. It also relays the logic's
 * FoodDisposed with the effect position added, and reports presses with a bump tween and click
 * sound.
 */
using System;
using Configs;
using Events;
using Gfx;
using Holoville.HOTween.Core;
using Sounds;
using UnityEngine;
using Utils;

namespace Game.LocationItems
{
    public class TrashBinView : 
        UpgradableItemView,
        ILocationPlaceView
    {
        #region Fields
        /// <summary>
        /// Created in Setup and resized in OnModelsCreated after each model build.
        /// </summary>
        private BoxCollider viewCollider;
        private bool playingPressedFx;
        #endregion

        #region Events
        public event System.EventHandler<EventArgs<int, Vector3>> FoodDisposed;
        #endregion

        #region Setup

        /// <summary>
        /// The collider must exist before base.Setup, because base.Setup builds models and calls
        /// OnModelsCreated, which sets the collider's center and size.
        /// </summary>
        public override void Setup()
        {
            this.viewCollider = this.gameObject.AddComponent<BoxCollider>();
            base.Setup();

            (this.Logic as TrashBinLogic).FoodDisposed += this.OnFoodDisposed;
		}

        /// <summary>
        /// Relays the penalty amount together with the FxPosition of the current upgrade config.
        /// </summary>
        private void OnFoodDisposed(object sender, EventArgs<int> args)
        {
            TrashBinUpgradeConfig upgradeConfig = this.Logic.GetUpgradeConfig(false) as TrashBinUpgradeConfig;
            this.FoodDisposed(this, new EventArgs<int,Vector3>(args.Value, upgradeConfig.FxPosition));
        }

        /// <summary>
        /// Runs after every model build, so a peek resizes the collider to the next level and a
        /// revert sizes it back.
        /// </summary>
        protected override void OnModelsCreated()
        {
            TrashBinUpgradeConfig upgradeConfig = this.Logic.GetUpgradeConfig(false) as TrashBinUpgradeConfig;
            this.viewCollider.center = upgradeConfig.ColliderCenter;
            this.viewCollider.size = upgradeConfig.ColliderSize;
        }
        #endregion

        #region Input logic

        /// <summary>
        /// Same press pattern as the table view, but with a single collider; the result is the
        /// logic cast to ILocationPlaceLogic, or null when not pressed.
        /// </summary>
        public ILocationPlaceLogic GetPressedLogic()
        {
            if (InputUtil.IsPressed(this.viewCollider))
            {
                if (!playingPressedFx)
                {
                    playingPressedFx = true;
                    GfxManager.Instance.TweenScaleBump(transform, OnScaleBumpCompleted);
                    SoundManager.Instance.PlayFx("SoundFx/click_game_object", false);
                }
                return this.Logic as ILocationPlaceLogic;
            }
            return null;
        }

        private void OnScaleBumpCompleted()
        {
            playingPressedFx = false;
        }

        public int PressPriority
        {
            get { return (int)LocationItems.PressPriority.BelowNormal; }
        }
        #endregion
    }
}
