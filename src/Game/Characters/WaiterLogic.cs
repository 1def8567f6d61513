/*
 * Holds the waiter's gameplay state: a first-in-first-out queue of places to visit, the food ids
 * being carried, whether a place is being fixed, and an idle countdown to sleep. Each change is
 * reported through an event, and every event is invoked directly, so each must have a subscriber
 * before it is raised. GoToLocationPlace enqueues a place and starts moving only if the queue was
 * empty. ArrivedAtTargetPlace, called when the head place is reached, dequeues it, notifies it,
 * and then either moves on to the next place, starts fixing, or goes Idle. Setup must be called
 * before SkatesUpgradeLogic is used.
 */
using System;
using System.Collections.Generic;
using Characters;
using Configs;
using Events;
using UnityEngine;

namespace Game.Characters
{
    public class WaiterLogic : CharacterLogic
    {
        private const int TargetPlaceQueueCapacity = 5;
        /// <summary>
        /// Seconds of continuous Idle, while CanSleep is true, before the state becomes Sleeping.
        /// </summary>
        private const float SleepDelay = 30.0f;

        public event EventHandler Updated;
        public event EventHandler StateChanged;
        public event EventHandler StartedFixing;
        public event EventHandler StoppedFixing;
        public event EventHandler<EventArgs<LocationItems.ILocationPlaceLogic>> QueuedLocationPlace;
        public event EventHandler<EventArgs<LocationItems.ILocationPlaceLogic>> DequeuedLocationPlace;
        public event EventHandler<EventArgs<string>> FoodPickedUp;
        public event EventHandler<EventArgs<string>> FoodDropped;

        public enum WaiterState
        {
            Undefined = 0,
            Idle,
            Sleeping,
            Moving
        };

        private WaiterState state = WaiterState.Idle;
        private Queue<LocationItems.ILocationPlaceLogic> targetPlaceQueue = new Queue<LocationItems.ILocationPlaceLogic>();

        /// <summary>
        /// The place last arrived at, which DoGoToLocationPlace leaves before setting the next
        /// targets.
        /// </summary>
        private LocationItems.ILocationPlaceLogic arrivalPlace;

        /// <summary>
        /// Default of two items; the FoodItemsCapacity setter keeps it within 1 to 4.
        /// </summary>
        private int foodItemsCapacity = 2;
        private List<string> foodIds = new List<string>();

        /// <summary>
        /// Reads the skates config and the saved upgrade level once, when constructed. ApplyUpgrade
        /// reloads the level from the profile rather than incrementing it, and peeking at the next
        /// upgrade uses level + 1.
        /// </summary>
        private class SkatesUpgradeLogicProxy : LocationItems.IUpgradableItemLogic
        {
            public SkatesUpgradeLogicProxy(string configId)
            {
                this.ConfigId = configId;                
                this.config = Configs.ConfigFactory.Instance.GetConfig<Configs.SkatesConfig>(configId);
                this.upgradeLevel = Saves.UserProfile.Current.GetItemUpgradeLevel(configId);
            }

            public Configs.IUpgradeConfig GetUpgradeConfig(bool peekingNextUpgrade)
            {
                if (!peekingNextUpgrade)
                {
                    return this.config.GetUpgrade(this.upgradeLevel);
                }

                if (this.IsMaxedUpgrade)
                {
                    // A peek is refused once the stored level has reached the config's maximum.
                    throw new System.InvalidOperationException("No next upgrade config, item is maxed");
                }

                return this.config.GetUpgrade(this.upgradeLevel + 1);
            }

            public void ApplyUpgrade()
            {
                this.upgradeLevel = Saves.UserProfile.Current.GetItemUpgradeLevel(this.ConfigId);
            }

            public string ConfigId { get; private set; }

            public bool IsMaxedUpgrade { get { return this.upgradeLevel >= this.config.MaxUpgradeLevel; } }

            private Configs.SkatesConfig config;
            private int upgradeLevel;
        };

        private bool canFixItems = true;
        private bool isFixing;

        /// <summary>
        /// CanSleep starts false. sleepStartTime is the remaining countdown in seconds, not a
        /// timestamp.
        /// </summary>
        private bool canSleep;
        private float sleepStartTime = SleepDelay;

        public void Setup(string skatesConfigId)
        {
            this.SkatesUpgradeLogic = new WaiterLogic.SkatesUpgradeLogicProxy(skatesConfigId);
        }

        /// <summary>
        /// The countdown runs only while CanSleep is true and the state is Idle; any other state
        /// resets it to 30. When CanSleep is false, the count is frozen rather than reset. Once
        /// Sleeping, the next frame resets the count, because Sleeping is not Idle.
        /// </summary>
        private void Update()
        {
            if (!IsPaused)
            {
                Updated(this, System.EventArgs.Empty);

                // If we can sleep and have been idling for longer
                // than the sleep delay, go to sleep.
                if (CanSleep)
                {
                    if (this.State == WaiterState.Idle)
                    {
                        sleepStartTime -= Time.deltaTime;
                        if (sleepStartTime <= 0.0f)
                        {
                            this.State = WaiterState.Sleeping;
                        }
                    }
                    else
                    {
                        sleepStartTime = SleepDelay;
                    }
                }
            }
        }
        
        public WaiterState State
        {
            get
            {
                return state;
            }
            // StateChanged is raised on every assignment, even when the value does not change.
            private set
            {
                state = value;
                StateChanged(this, System.EventArgs.Empty);
            }
        }

        public override void GoToLocationPlace(LocationItems.ILocationPlaceLogic locationPlace)
        {
            // The check runs before Enqueue and uses <=, so requests are accepted while 0 to 5
            // places are queued and the queue can reach six. Further requests are dropped with no
            // event.
            if (targetPlaceQueue.Count <= TargetPlaceQueueCapacity)
            {
                QueuedLocationPlace(this, new Events.EventArgs<LocationItems.ILocationPlaceLogic>(locationPlace));

                targetPlaceQueue.Enqueue(locationPlace);

                // Only the first place starts movement; later places wait in the queue until
                // ArrivedAtTargetPlace moves on to them.
                if (targetPlaceQueue.Count == 1)
                {
                    DoGoToLocationPlace(locationPlace);
                }
            }
        }

        private void DoGoToLocationPlace(LocationItems.ILocationPlaceLogic locationPlace)
        {
            // Leaving a fixable place unhooks its FixingStopped handler and raises StoppedFixing
            // before OnLeft is called.
            if (arrivalPlace != null)
            {
                if (arrivalPlace is LocationItems.IFixableItemLogic)
                {
                    (arrivalPlace as LocationItems.IFixableItemLogic).FixingStopped -= this.OnFixingStopped;
                    StoppedFixing(this, System.EventArgs.Empty);
                }

                arrivalPlace.OnLeft(this);
                arrivalPlace = null;
            }

            // SetTargets comes from the base class; setting State to Moving raises StateChanged.
            SetTargets(locationPlace);
            State = WaiterState.Moving;
        }

        public void ArrivedAtTargetPlace()
        {
            // An arrival with an empty queue is ignored.
            if (targetPlaceQueue.Count > 0)
            {
                arrivalPlace = targetPlaceQueue.Dequeue();
                DequeuedLocationPlace(this, new Events.EventArgs<LocationItems.ILocationPlaceLogic>(arrivalPlace));

                arrivalPlace.OnArrived(this);
                if (targetPlaceQueue.Count > 0)
                {
                    // The next place is peeked, not dequeued, so it stays at the head until its
                    // own arrival.
                    DoGoToLocationPlace(targetPlaceQueue.Peek());
                }
                else
                {
                    // Fixing starts only when it is allowed, the place is fixable and the place is
                    // not already fixed. While fixing, the state stays Moving until
                    // OnFixingStopped sets Idle.
                    bool canFix = this.canFixItems && arrivalPlace is LocationItems.IFixableItemLogic && !(arrivalPlace as LocationItems.IFixableItemLogic).IsFixed;
                    if (canFix)
                    {
                        (arrivalPlace as LocationItems.IFixableItemLogic).FixingStopped += this.OnFixingStopped;

                        this.isFixing = true;
                        StartedFixing(this, System.EventArgs.Empty);
                    }
                    else
                    {
                        // Moving ends here; while fixing the state stays Moving until fixing
                        // stops.
                        State = WaiterState.Idle;
                    }
                }
            }
        }

        private void OnFixingStopped(object sender, System.EventArgs args)
        {
            this.isFixing = false;
            StoppedFixing(this, System.EventArgs.Empty);
            State = WaiterState.Idle;
        }

        public bool CanPickUpFood
        {
            get
            {
                return foodIds.Count < FoodItemsCapacity;
            }
        }

        public void PickUpFood(string foodId)
        {
            if (CanPickUpFood)
            {
                // A List is used, so the same food id can be carried more than once; pickups
                // beyond capacity are ignored without an event.
                foodIds.Add(foodId);
                FoodPickedUp(this, new Events.EventArgs<string>(foodId));
            }
        }

        public bool HasFood(string foodId)
        {
            return foodIds.Contains(foodId);
        }

        public void DropFood(string foodId)
        {
            if (HasFood(foodId))
            {
                // List.Remove removes only the first matching id, so one copy of a duplicate
                // stays.
                foodIds.Remove(foodId);
                FoodDropped(this, new Events.EventArgs<string>(foodId));
            }
        }

        public bool CanFixItems
        {
            get { return canFixItems; }
            set
            {
                // Any change, enabling or disabling, ends a fix in progress by clearing isFixing
                // and raising StoppedFixing; the state is left unchanged.
                if (this.canFixItems != value)
                {
                    this.canFixItems = value;
                    if (this.isFixing)
                    {
                        this.isFixing = false;
                        StoppedFixing(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Empties the carried food from the most recent pickup backwards, raising FoodDropped for
        /// each item, and returns the sum of their config prices. For example, two foods priced 3
        /// and 5 return 8 after two events; with no food, the result is 0 and no event is raised.
        /// </summary>
        public int DisposeFood()
        {
            if (foodIds.Count == 0)
            {
                return 0;
            }

            int trashPrice = 0;
            while (foodIds.Count > 0)
            {
                string foodId = foodIds[foodIds.Count - 1];
                foodIds.RemoveAt(foodIds.Count - 1);
                trashPrice += ConfigFactory.Instance.GetConfig<FoodConfig>(foodId).Price;
                FoodDropped(this, new Events.EventArgs<string>(foodId));
            }
            return trashPrice;
        }

        public int FoodItemsCapacity
        {
            get
            {
                return foodItemsCapacity;
            }
            set
            {
                // For example, 6 becomes 4 and 0 becomes 1. Lowering the capacity below the
                // current count drops nothing; it only blocks pickups until the count falls below
                // it.
                foodItemsCapacity = Mathf.Clamp(value, 1, 4);
            }
        }

        /// <summary>
        /// Null until Setup creates the proxy for the given skates config.
        /// </summary>
        public LocationItems.IUpgradableItemLogic SkatesUpgradeLogic { get; private set; }

        public bool CanSleep
        {
            get
            {
                return canSleep;
            }
            set
            {
                // Turning sleep off wakes a sleeping waiter into Idle. Turning it on leaves the
                // countdown wherever it stopped.
                if (canSleep != value)
                {
                    canSleep = value;
                    
                    // Since we are unable to sleep, bring the waiter back to idle state if currently sleeping.
                    if (!value && State == WaiterState.Sleeping)
                    {
                        State = WaiterState.Idle;
                    }
                }
            }
        }
    }
}
