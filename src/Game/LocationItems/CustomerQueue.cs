/*
 * Hands out numbered places in a customer waiting line and maps each index to spots from config.
 * RequestPlaceIndex gives out indices in order until the line is full. Move frees one slot. The
 * index each customer holds is stored on CustomerLogic, and GetTargets reads it to find where that
 * customer should stand. SetEntryTransform places a newly spawned customer at the end of the line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Configs;
using Characters;
using Game.Characters;

namespace Game.LocationItems
{
    public class CustomerQueue : ILocationPlaceLogic
    {
        private IList<CustomerGroupPlaceConfig> customerQueueConfig;
        /// <summary>
        /// This counts how many places are taken, and is also the next index to give out. It stays
        /// between 0 and the number of configured places.
        /// </summary>
        private int nextAvailablePlaceIndex;
        
        public CustomerQueue(IList<CustomerGroupPlaceConfig> customerQueueConfig)
        {
            this.customerQueueConfig = customerQueueConfig;
        }
        
        /// <summary>
        /// The last config entry is used as the entry spot, and the customer is turned to face
        /// toward the second-to-last one, so the config needs at least two entries. For example,
        /// with the last spot at (10,0,0) and the previous one at (8,0,0), the customer stands at
        /// (10,0,0) and looks toward (9,0,0).
        /// </summary>
        public void SetEntryTransform(CustomerLogic customerLogic)
        {
            int pathLength = customerQueueConfig.Count;
            CustomerGroupPlaceConfig patho = customerQueueConfig[pathLength - 1];
            CustomerGroupPlaceConfig pathu = customerQueueConfig[pathLength - 2];
            Vector3 patho1;
            Vector3 pathu1;
            
            int groupCount = customerLogic.Group.Count; 
            
            if (groupCount == 1)
            {
                patho1 = patho.SingleGroup[0];
                pathu1 = pathu.SingleGroup[0];
            }
            else if (groupCount == 2)
            {
                patho1 = patho.DoubleGroup[customerLogic.GroupIndex];
                pathu1 = pathu.DoubleGroup[customerLogic.GroupIndex];
            }
            else
            {
                throw new System.ArgumentException("Groups with provided customer count are not supported: " + groupCount);
            }
            
            Transform customerTransform = customerLogic.transform;
            customerTransform.position = patho1;
            // Adding the normalized direction to the customer's own position gives a look point
            // one unit away, so only the direction matters, not the distance between the spots.
            customerTransform.LookAt(patho1 + Vector3.Normalize(pathu1 - patho1));
        }
        
        public Vector3 QueueMarkPosition
        {
            get
            {
                throw new System.InvalidOperationException("Operation is not supported.");
            }
        }
        
        public void GetTargets(CharacterLogic characterLogic, out Vector3[] positions, out Vector3[] directions)
        {
            if (characterLogic is CustomerLogic)
            {
                directions = null;
                CustomerLogic customer = characterLogic as CustomerLogic;
                int queuePlaceIndex = customer.QueuePlaceIndex;
                // QueuePlaceIndex must be a value RequestPlaceIndex returned. -1 or an
                // out-of-range index would throw here.
                CustomerGroupPlaceConfig queuePlaceConfig = customerQueueConfig[queuePlaceIndex];
                int groupCount = customer.Group.Count;
                
                if (groupCount == 1)
                {
                    positions = new Vector3[] { queuePlaceConfig.SingleGroup[0] };
                }
                else if (groupCount == 2)
                {
                    positions = new Vector3[] { queuePlaceConfig.DoubleGroup[customer.GroupIndex] };
                }
                else
                {
                    throw new System.ArgumentException("Groups with provided customer count are not supported: " + groupCount);
                }
            }
            else
            {
                directions = null;
                positions = null;    
            }
        }
        
        /// <summary>
        /// With 3 configured places, successive calls return 0, 1 and 2, then -1 while the line is
        /// full.
        /// </summary>
        public int RequestPlaceIndex()
        {
            if (nextAvailablePlaceIndex >= customerQueueConfig.Count)
            {
                return -1;   
            }
            
            int placeIndex = nextAvailablePlaceIndex;
            nextAvailablePlaceIndex += 1;
            
            return placeIndex;
        }

        /// <summary>
        /// After one Move on a full three-place line, the next request returns 2 again. The counter
        /// never goes below 0. Indices held by customers are not changed here.
        /// </summary>
        public void Move()
        {
            if (nextAvailablePlaceIndex > 0)
            {
                nextAvailablePlaceIndex -= 1;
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
