/*
 * Holds the wallpaper config for a location and raises ConfigChanged when a different config is
 * assigned, which the wallpaper view listens to.
 */
using System;
using Configs;
using UnityEngine;

namespace Game.LocationItems
{
    public class WallpaperLogic :
        MonoBehaviour
    {
        #region Fields
        private WallpaperConfig config;
        #endregion

        #region Events
        public event System.EventHandler ConfigChanged;
        #endregion

        #region Logic
        
        /// <summary>
        /// Sets the config without raising ConfigChanged, so the first config is applied by the
        /// view's own Setup.
        /// </summary>
        public void Setup(WallpaperConfig config)
        {
            this.config = config;
        }
        #endregion

        #region Properties

        public WallpaperConfig Config
        {
            get { return this.config; }
            set
            {
                // Assigning the same config again does nothing and raises no event.
                if (this.config != value)
                {
                    this.config = value;
                    ConfigChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion
    }
}
