/*
 * Implements one serving spot on the counter that holds at most one finished dish. CounterLogic
 * calls MakeReady to put food here, and a waiter who arrives and can carry food takes it through
 * OnArrived. The Ready and PickedUp events let the matching view show and remove the food model.
 */
using UnityEngine;
using Configs;
using Characters;
using Game.Characters;
using System;
using Sounds;

namespace Game.LocationItems
{
    public class CounterPlaceLogic : MonoBehaviour, ILocationPlaceLogic
    {
        public event EventHandler Ready;
        public event EventHandler PickedUp;
        
        private LocationPlaceConfig config;
        private Vector3[] positions;
        private string foodId;
        
        public CounterPlaceLogic()
        {
            
        }
        
        public void Setup(LocationPlaceConfig config)
        {   
            this.config = config;
            // The single target from config is both the walk target and the queue mark.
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
            WaiterLogic waiterLogic = characterLogic as WaiterLogic;
            
            // Pickup needs food waiting, a WaiterLogic and a waiter who can currently carry food.
            // Any other character arriving changes nothing.
            if (foodId != null && waiterLogic != null && waiterLogic.CanPickUpFood)
            {
                // PickedUp is raised before foodId is cleared, while the dish is still recorded
                // here.
                PickedUp(this, EventArgs.Empty);
                waiterLogic.PickUpFood(foodId);
                // Setting foodId back to null frees the place for CounterLogic's next finished
                // dish.
                foodId = null;
                SoundManager.Instance.PlayFx("SoundFx/food_pickup");
            }
        }

        public void OnLeft(CharacterLogic characterLogic)
        {
        }
        
        public void MakeReady(string foodId)
        {
            // foodId must be set before Ready is raised, because the view reads FoodId in its
            // handler to choose the model.
            this.foodId = foodId;
            SoundManager.Instance.PlayFx("SoundFx/food_ready");
            Ready(this, EventArgs.Empty);
        }
        
        public string FoodId
        {
            get
            {
                return foodId;
            }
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
