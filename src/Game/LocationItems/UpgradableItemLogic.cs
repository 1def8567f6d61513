/*
 * Tracks which upgrade level an item is at and hands out the matching upgrade config. Setup loads
 * the item config by id and reads the level saved in the user profile. ApplyUpgrade re-reads that
 * level after the profile changes, and GetUpgradeConfig returns the current or next level's
 * settings.
 */
using Configs;
using Game.Characters;
using UnityEngine;

namespace Game.LocationItems
{
    public class UpgradableItemLogic : 
        MonoBehaviour,
        IUpgradableItemLogic
    {
        #region Fields
        /// <summary>
        /// Loaded once in Setup; upgradeLevel mirrors the profile's saved level as of the last
        /// Setup or ApplyUpgrade.
        /// </summary>
        private IUpgradableItemConfig config;
        private int upgradeLevel;
        #endregion

        #region Setup

        public virtual void Setup(string configId)
        {
            this.Setup<UpgradableItemConfig>(configId);
        }

        /// <summary>
        /// Subclasses pass their own config type so the stored config can later be cast to it.
        /// </summary>
        protected void Setup<T>(string configId) where T : IUpgradableItemConfig
        {
            this.ConfigId = configId;
            this.config = ConfigFactory.Instance.GetConfig<T>(configId);
            this.upgradeLevel = Saves.UserProfile.Current.GetItemUpgradeLevel(configId);
        }

        /// <summary>
        /// Only copies the level from the profile, so the profile must already hold the new level
        /// when this is called.
        /// </summary>
        public void ApplyUpgrade()
        {
            this.upgradeLevel = Saves.UserProfile.Current.GetItemUpgradeLevel(ConfigId);
        }
        #endregion

        #region Properties
        public string ConfigId
        {
            get; private set;
        }

        public bool IsMaxedUpgrade
        {
            get { return this.upgradeLevel >= this.config.MaxUpgradeLevel; }
        }

        /// <summary>
        /// With peekingNextUpgrade false it returns the current level's config. When true, it
        /// returns the next level's config: at level 2 with a max of 3 it returns level 3; at level
        /// 3 it throws.
        /// </summary>
        public Configs.IUpgradeConfig GetUpgradeConfig(bool peekingNextUpgrade)
        {
            if (!peekingNextUpgrade)
            {
                return this.config.GetUpgrade(this.upgradeLevel);
            }

            if (this.IsMaxedUpgrade)
            {
                throw new System.InvalidOperationException("No next upgrade config, item is maxed");
            }
            return this.config.GetUpgrade(this.upgradeLevel + 1);
        }
        #endregion
    }
}
