/*
 * Gives customers their standing spots at a table for a group, taken from config, and has no
 * behaviour on arrival or departure. Only groups of one or two are handled. Characters that are
 * not customers get no targets, and there is no queue mark.
 */
using UnityEngine;
using Configs;
using Characters;
using System;
using Game.Characters;

namespace Game.LocationItems 
{
    public class CustomerGroupPlace : ILocationPlaceLogic
    {
        private CustomerGroupPlaceConfig placeConfig;
        
        public CustomerGroupPlace(CustomerGroupPlaceConfig placeConfig)
        {
            this.placeConfig = placeConfig;
        }
        
        public Vector3 QueueMarkPosition
        {
            get
            {
                throw new InvalidOperationException("Operation is not supported.");
            }
        }
        
        public void GetTargets(CharacterLogic characterLogic, out Vector3[] positions, out Vector3[] directions)
        {
            // A group of 1 uses SingleGroup[0]. A group of 2 uses DoubleGroup indexed by the
            // customer's GroupIndex, which must be 0 or 1. Any other group size throws.
            if (characterLogic is CustomerLogic)
            {
                directions = null;
                CustomerLogic customer = characterLogic as CustomerLogic;
                int groupCount = customer.Group.Count;
                
                if (groupCount == 1)
                {
                    positions = new Vector3[] { placeConfig.SingleGroup[0] };
                }
                else if (groupCount == 2)
                {
                    positions = new Vector3[] { placeConfig.DoubleGroup[customer.GroupIndex] };
                }
                else
                {
                    throw new System.ArgumentException("Groups with provided customer count are not supported: " + groupCount);
                }
            }
            else
            {
                // Non-customers get null for both outputs.
                directions = null;
                positions = null;    
            }
        }

        public void OnArrived(CharacterLogic characterLogic)
        {
            // Not used
        }

        public void OnLeft(CharacterLogic characterLogic)
        {
            // Not used
        }
    }
}
