/*
 * Holds the state of an entertainment spot: which EntertainmentConfig it uses and, through the
 * base class, how far it is fixed. Setting ConfigId reloads the config and raises two change
 * events in a fixed order. The spot starts fully fixed.
 */
using UnityEngine;
using Configs;
using System;

namespace Game.LocationItems
{
    public class EntertainmentLogic : FixableItemLogicBase
    {
        public event EventHandler ConfigChanged;
        public event EventHandler LateConfigChanged;
        private string configId;
        
        public EntertainmentLogic()
        {
            
        }
        
        public void Setup(string configId, LocationPlaceConfig placeConfig)
        {
            // A starting progress of 1 means the spot begins fixed.
            this.Setup(placeConfig.Target, 1);
            ConfigId = configId;
        }
        
        public override Vector3 QueueMarkPosition
        {
            get
            {
                // The queue mark is the object's own position, not the waiter target that the base
                // class returns.
                return this.gameObject.transform.position;
            }
        }
        
        public string ConfigId 
        {
            get
            {
                return configId;
            }
            set
            {
                if (configId != value)
                {
                    configId = value;
                    // A null or empty id clears Config to null. Any other id is loaded through
                    // ConfigFactory.
                    Config = string.IsNullOrEmpty(configId) ? null : ConfigFactory.Instance.GetConfig<EntertainmentConfig>(configId);
                    
                    // ConfigChanged always fires before LateConfigChanged, so handlers on the
                    // second event see what the first event's handlers have already updated.
                    if (ConfigChanged != null)
                    {
                        ConfigChanged(this, EventArgs.Empty);
                    }
                    
                    if (LateConfigChanged != null)
                    {
                        LateConfigChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
        
        public bool CanPlaySoundFx { get; set; }
        
        public EntertainmentConfig Config { get; private set; }
    }
}
