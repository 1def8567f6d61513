/*
 * Holds the counter's queue of food being cooked and the set of serving places where finished food
 * waits. EnqueueFood starts a dish with the current FoodCookingTime. UpdateLogic, called each
 * frame, counts every timer down and moves finished dishes onto free places. CreatePlaces rebuilds
 * the places from the current upgrade config and tells listeners through PlacesCreated. The queue
 * is untouched by a rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityDI;
using System;
using Configs;

namespace Game.LocationItems
{
    public class CounterLogic : UpgradableItemLogic
    {
        /// <summary>
        /// A place counts as free while its FoodId is null.
        /// </summary>
        private IList<CounterPlaceLogic> places = new List<CounterPlaceLogic>();
        /// <summary>
        /// queuedFoodIds and queuedCookingTimes are parallel lists: index i in one matches index i
        /// in the other, and they are added to and removed from together.
        /// </summary>
        private IList<string> queuedFoodIds = new List<string>();
        private IList<float> queuedCookingTimes = new List<float>();

        public CounterLogic()
        {
            
        }
        
        public event EventHandler PlacesCreated;
        
        [Dependency]
        public GameObjectFactory GOFactory { get; set; }
        
        public override void Setup (string configId)
        {
            // The default of 5 seconds is set before the base setup so that it applies to every
            // dish enqueued afterwards.
            FoodCookingTime = 5;
            Setup<CounterConfig>(configId);
        }
        
        public void CreatePlaces()
        {
            // Existing place objects are destroyed before new ones are created, so a rebuild after
            // an upgrade does not leave the old places in the scene.
            if (places.Count != 0)
            {
                for (int i = 0, itemCount = places.Count; i < itemCount; i++)
                {
                    UnityEngine.Object.Destroy(places[i].gameObject);
                }
                places.Clear();
            }
            
            CounterUpgradeConfig upgradeConfig = GetUpgradeConfig(false) as CounterUpgradeConfig;
            
            for (int i = 0, placeCount = upgradeConfig.CounterPlaces.Count; i < placeCount; i++)
            {
                // GOFactory is injected through the Dependency attribute and must be set before
                // this runs.
                GameObject place = GOFactory.CreateCounterPlace(upgradeConfig.CounterPlaces[i]);
                places.Add(place.GetComponent<CounterPlaceLogic>());
            }
            
            if (PlacesCreated != null)
            {
                PlacesCreated(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// A timer at 0 or below means the dish is done. If no place is free, the dish stays queued
        /// and is retried on the next call.
        /// </summary>
        public void UpdateLogic()
        {
            if (queuedFoodIds.Count == 0)
            {
                return;
            }
            
            // The loop walks backwards so that RemoveAt(i) only shifts entries that have already
            // been visited. When several dishes are ready in the same frame, the most recently
            // queued one is placed first.
            for (int i = queuedFoodIds.Count-1; i >= 0; i--)
            {
                // The check runs before the subtraction, so a dish is placed at the earliest on
                // the call after its timer crosses zero. For example, with 0.01 s left and a 0.016
                // s frame, the timer goes to -0.006 and the dish is placed on the next frame.
                if (queuedCookingTimes[i] > 0)
                {
                    queuedCookingTimes[i] -= Time.deltaTime;
                    continue;
                }
                
                for (int c = 0, itemCount = places.Count; c < itemCount; c++)
                {
                    CounterPlaceLogic place = places[c];
                    
                    if (place.FoodId == null)
                    {
                        place.MakeReady(queuedFoodIds[i]);
                        queuedFoodIds.RemoveAt(i);
                        queuedCookingTimes.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        public void EnqueueFood(string foodId)
        {
            queuedFoodIds.Add(foodId);
            // The cooking time is captured when the dish is enqueued, so later changes to
            // FoodCookingTime only affect new dishes.
            queuedCookingTimes.Add(FoodCookingTime);
        }
        
        public float FoodCookingTime { get; set; }
        
        public IList<CounterPlaceLogic> Places
        {
            get
            {
                // The wrapper is read-only but stays a view of the live list, so it reflects later
                // rebuilds.
                return new System.Collections.ObjectModel.ReadOnlyCollection<CounterPlaceLogic>(places);
            }
        }
    }
}
