/*
 * Implements a plain place at a single configured target that characters walk to, with nothing
 * happening on arrival or departure. Its config is also read by LocationPlaceView for the collider
 * size.
 */
using Characters;
using Configs;
using UnityEngine;

namespace Game.LocationItems
{
    public class LocationPlaceLogic : MonoBehaviour, ILocationPlaceLogic
    {
        private LocationPlaceConfig config;
        private Vector3[] positions;
        
        public LocationPlaceLogic()
        {
            
        }
        
        public void Setup(LocationPlaceConfig config)
        {
            this.config = config;
            // The one config target is both the walk target and the queue mark.
            this.positions = new Vector3[] { config.Target };
        }
        
        public Vector3 QueueMarkPosition
        {
            get
            {
                return positions[0];
            }
        }

        public void GetTargets(CharacterLogic characterLogic, out Vector3[] positions, out Vector3[] directions)
        {
            positions = this.positions;
            directions = null;
        }

        public void OnArrived(CharacterLogic characterLogic)
        {
            
        }

        public void OnLeft(CharacterLogic characterLogic)
        {

        }
        
        public LocationPlaceConfig Config
        {
            get
            {
                return config;
            }
        }
    }
}
