/*
 * Generic view for upgradable location items. It builds prop models from the current upgrade
 * config and runs the shop's preview flow: PeekUpgrade hides the current models and builds the
 * next level. ApplyUpgrade then destroys the hidden ones, or RevertUpgrade restores them.
 * Subclasses hook OnModelsCreated to re-sync after every build or revert.
 */
using System.Collections.Generic;
using App;
using Assets;
using Configs;
using Gfx;
using Holoville.HOTween.Core;
using Sounds;
using UnityEngine;
using Utils;

namespace Game.LocationItems
{
    public class UpgradableItemView : 
        MonoBehaviour,
        IUpgradableItemView
    {
        #region Fields

        private UpgradableItemLogic logic;
        /// <summary>
        /// Models of the level now on screen; prevModels holds the hidden models between a peek and
        /// its Apply or Revert, and is null otherwise.
        /// </summary>
        private List<GameObject> models = new List<GameObject>();
        private List<GameObject> prevModels;
        #endregion

        #region Setup

        public virtual void Setup()
        {
            logic = GetComponent<UpgradableItemLogic>();

            // An item whose config is hidden in the location is deactivated, but its models are
            // still built.
            if (this.logic.GetUpgradeConfig(false).IsHiddenInLocation)
            {
                this.gameObject.SetActive(false);
            }
            
            CreateModels(false);
        }

        /// <summary>
        /// Clears the list without destroying its models, so callers keep their own reference to
        /// the old ones first.
        /// </summary>
        private void CreateModels(bool peekingNextUpgrade)
        {
            this.models.Clear();
            
            IUpgradeConfig upgradeConfig = this.Logic.GetUpgradeConfig(peekingNextUpgrade);
            Vector3 position = this.transform.position;

            // A Props list takes precedence over the single Prop; a Prop without a ModelId yields
            // no model.
            if (upgradeConfig.Props != null)
            {
                for (int i = 0; i < upgradeConfig.Props.Count; i++)
                {
                    GameObject model = PropUtil.Create(upgradeConfig.Props[i], position, this.transform);
                    this.models.Add(model);
                }
            }
            else if (upgradeConfig.Prop != null && upgradeConfig.Prop.ModelId != null)
            {
                GameObject model = PropUtil.Create(upgradeConfig.Prop, position, this.transform);
                this.models.Add(model);
            }
            
            // On purchase preview, we create the star burst effects here
            if (peekingNextUpgrade)
            {
                IList<Vector3> shopPurchaseEffectPositions = upgradeConfig.ShopPurchaseEffectPositions;
                if (shopPurchaseEffectPositions != null)
                {
                    for (int i = 0; i < shopPurchaseEffectPositions.Count; i++)
                    {
                        GfxManager.Instance.CreateStarBurstParticle(shopPurchaseEffectPositions[i], 
                            AppQualityOptions.SmallStarBurstParticleCount);
                    }
                }
            }

            // Called after every build, including previews, so subclasses can size colliders and
            // similar state to the level just built.
            this.OnModelsCreated();
        }

        protected virtual void OnModelsCreated()
        {
        }
        #endregion

        #region Properties

        public IUpgradableItemLogic Logic
        {
            get { return logic; }
        }
        #endregion

        #region Upgrades
        public void PeekUpgrade()
        {
            SoundManager.Instance.PlayFx("SoundFx/diamond_up", false);

            for (int i = 0; i < this.models.Count; i++)
            {
                this.models[i].SetActive(false);
            }
            // The copy is required because CreateModels clears this same list object.
            this.prevModels = new System.Collections.Generic.List<GameObject>(this.models);
            this.CreateModels(true);
        }

        public void ApplyUpgrade()
        {
            for (int i = 0; i < this.prevModels.Count; i++)
            {
                AssetManager.Instance.DestroyGameObjectInstance(this.prevModels[i]);
            }
            this.prevModels = null;
        }

        /// <summary>
        /// Destroys the preview models and reactivates the old ones. Unlike the table view, this
        /// ignores any visibility state, then calls OnModelsCreated so subclasses re-sync to the
        /// restored level.
        /// </summary>
        public void RevertUpgrade()
        {
            for (int i = 0; i < models.Count; i++)
            {
                AssetManager.Instance.DestroyGameObjectInstance(models[i]);
            }

            for (int i = 0; i < this.prevModels.Count; i++)
            {
                this.prevModels[i].SetActive(true);
            }

            this.models = this.prevModels;
            this.prevModels = null;
            this.OnModelsCreated();
        }

        protected System.Collections.Generic.IList<GameObject> Models
        {
            // Read-only wrapper, so subclasses can read the models but not change the list.
            get { return this.models.AsReadOnly(); }
        }
        #endregion
        #region Purchases

        /// <summary>
        /// Only models at exactly unit local scale get the bump. The burst waits for the same
        /// delay.
        /// </summary>
        public void ShowPurchasedFx(float delay)
        {
            for (int i = 0; i < this.models.Count; i++)
			{
                if (this.models[i].transform.localScale == Vector3.one)
                {
                    GfxManager.Instance.TweenScaleBump(this.models[i].transform, 1.04f, 1f, delay, null);
                }
			}
            
            DelayedInvocation.Invoke(CreatePurchasedBurst, delay);
        }

        private void CreatePurchasedBurst()
        {
            SoundManager.Instance.PlayFx("SoundFx/diamond_up", false);

            // The config is read when the delayed call runs, not when ShowPurchasedFx is called.
            IUpgradeConfig upgradeConfig = this.Logic.GetUpgradeConfig(false);
            IList<Vector3> shopPurchaseEffectPositions = upgradeConfig.ShopPurchaseEffectPositions;
            if (shopPurchaseEffectPositions != null)
            {
                for (int i = 0; i < shopPurchaseEffectPositions.Count; i++)
                {
                    GfxManager.Instance.CreateStarBurstParticle(shopPurchaseEffectPositions[i], 
                        AppQualityOptions.SmallStarBurstParticleCount);
                }
            }
        }
        #endregion
    }
}
