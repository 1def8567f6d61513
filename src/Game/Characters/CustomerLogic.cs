/*
 * Drives one restaurant customer through a state machine: into the queue, to a table, through
 * ordering and eating, and out again. It advances each unpaused frame in Update and through calls
 * from the queue, the table, waiters and the view layer. Customers arriving together share one
 * nested CustomerGroup, created by EnterQueue, which holds one or two members, moves them in step
 * and raises group events once every member reaches the same state. Patience is stateTime measured
 * against the provider's patience delay, and that ratio gives the mood. The worst ratio seen
 * during the visit decides the coins paid after eating.
 */
using System;
using UnityEngine;

using Characters;
using Configs;
using Game.Core;
using Game.LocationItems;
using Sounds;
using Utils;

namespace Game.Characters
{
    public class CustomerLogic : CharacterLogic
    {
        #region Fields
        /// <summary>
        /// Current step of the visit; change it only through SetState so that StateChanged fires
        /// and the mood reset rule applies.
        /// </summary>
        private CustomerState state;

        /// <summary>
        /// Raised at the end of every unpaused Update, after any state change made in that frame.
        /// </summary>
        public event EventHandler Updated;
        public event EventHandler StateChanged;
        public event EventHandler MoodChanged;

        private TableLogic tableLogic; // saved when sent to a table, only needs to be known while at table
        private ICustomerPropsProvider propsProvider;
        private CustomerQueue queue;
        private ILocationPlaceLogic queueExitPlace;
        private ILocationPlaceLogic tableExitPlace;
        private float stateTime; // a multipurpose time keeper for the current state
        private float moodFactor; // can't get happier in a given state (wait for waiter, wait for food, etc)
        /// <summary>
        /// Highest moodFactor reached since the customer entered the queue. It only grows, except
        /// when forced best mood clears it, and it decides the payment and the group's WorstMood.
        /// </summary>
        private float moodFactorWorst;
        private CustomerMood mood;
        private CustomerGroup group;
        /// <summary>
        /// Coins earned for this visit, set when eating ends; stays 0 for a customer who leaves
        /// without eating.
        /// </summary>
        private int moneyAmount;
        /// <summary>
        /// Group center captured when the group is selected at the queue head, so both members
        /// report the same point.
        /// </summary>
        private Vector3 selectedInQueuePosition;
        #endregion
        #region Methods
        public void Setup(CharacterConfig config)
        {
            Config = config;
        }
        #endregion
        #region UnityMethods
        private void Update()
        {
            // While paused, stateTime stops, no state advances and Updated is not raised.
            if (IsPaused) return;
            stateTime += Time.deltaTime;
            switch(State)
            {
                case CustomerState.WaitingInQueueHead:
                case CustomerState.WaitingInQueueHeadSelected:
                    // Patience runs in both head states, so selecting a group does not restart its
                    // clock. Once it runs out the customer waits in a pre-leaving state, and the
                    // group leaves the queue only when every member has reached it.
                    bool bestMood = propsProvider.ForceCustomerBestMood
                        || propsProvider.ForceCustomerBestMoodInQueue
                        || ForceBestMood;
                    UpdateMood(stateTime, propsProvider.CustomerPatienceDelay, bestMood);
                    if(stateTime >= propsProvider.CustomerPatienceDelay)
                    {
                        IsPatienceLost = true;
                        SetState(CustomerState.WaitingInQueueHeadBeforeLeaving);
                    }
                    break;
                case CustomerState.WaitingInQueueHeadBeforeLeaving:
                    if(group.AllInState(CustomerState.WaitingInQueueHeadBeforeLeaving)) group.AllLeaveQueue();
                    break;
                case CustomerState.ReadingMenu:
                    // Menu reading lasts a fixed 5 seconds, and the group moves on only once every
                    // member is reading, so a member who sits down late holds up the other.
                    if(stateTime >= 5f && group.AllInState(CustomerState.ReadingMenu))
                    {
                        group.AllWaitForOrder();
                    }
                    break;
                case CustomerState.WaitingForOrder:
                // stateTime is reset on entering each of these states, so the full patience delay
                // applies separately to the wait for a waiter and to the wait for food.
                case CustomerState.WaitingForFood:
                    bool bestMood_2 = propsProvider.ForceCustomerBestMood || ForceBestMood;
                    UpdateMood(stateTime, propsProvider.CustomerPatienceDelay, bestMood_2);
                    if(stateTime >= propsProvider.CustomerPatienceDelay)
                    {
                        IsPatienceLost = true;
                        SetState(CustomerState.WaitingBeforeLeaving);
                    }
                    break;
                // Both customers who finished eating and customers who lost patience end up here.
                // The group leaves the table only once every member is waiting, so one slow eater
                // keeps the other seated.
                case CustomerState.WaitingBeforeLeaving:
                    if(group.AllInState(CustomerState.WaitingBeforeLeaving)) group.AllLeaveTable();
                    break;
                case CustomerState.Eating:
                    // Money is stored before the group's FinishedEating event is raised, so the
                    // group's MoneyAmount already includes it then.
                    if(stateTime >= propsProvider.CustomerEatingDelay)
                    {
                        moneyAmount = CalculateMoneyAmount();
                        SetState(CustomerState.FinishedEating);
                        group.FinishEating(this);
                    }
                    break;
                case CustomerState.FinishedEating:
                    // FinishedEating lasts a single frame, giving listeners a StateChanged for it
                    // before the customer joins the leaving wait.
                    SetState(CustomerState.WaitingBeforeLeaving);
                    break;
            }
            Updated(this, EventArgs.Empty);
        }
        #endregion
        #region Logic
        /// <summary>
        /// Pays the food price plus the provider's surcharge, scaled by the worst mood of the
        /// visit. Example: price 10 plus 2 makes 12. A worst factor of 0.6 is Average, so
        /// CeilToInt(12 * 0.4) = 5 coins, while a worst factor of 0.3 is Best and pays 12 + 3 = 15.
        /// A decorated table with a male and a female in the group, or failing that a party table
        /// with a party member, adds 2. The result is never below 1.
        /// </summary>
        private int CalculateMoneyAmount()
        {
            int amount = ConfigFactory.Instance.GetConfig<FoodConfig>(FoodId).Price;
            amount += propsProvider.AddFoodPrice;
            int coins;
            var mood = CalculateMood(moodFactorWorst);
            if(mood == CustomerMood.Best)
            {
                coins = amount + 3;
            }
            else
            {
                coins = Mathf.CeilToInt(amount * (1f - moodFactorWorst));
            }
            if(tableLogic.IsDecorated && group.HasFeature(CharacterFeature.Male) && group.HasFeature(CharacterFeature.Female))
            {
                coins += 2;
            }
            else if(tableLogic.IsParty && group.HasFeature(CharacterFeature.Party))
            {
                coins += 2;
            }
            return Math.Max(coins, 1);
        }

        /// <summary>
        /// Turns elapsed time into a 0..1 impatience factor. Example: 6 s of a 10 s delay gives
        /// 0.6, which is Average. Forcing best mood zeroes stateTime and both factors each frame,
        /// so patience cannot run out while forcing lasts.
        /// </summary>
        private void UpdateMood(float patience, float maxPatience, bool forceBestMood)
        {
            if(forceBestMood)
            {
                stateTime = moodFactor = moodFactorWorst = 0f;
            }
            else
            {
                moodFactor = Mathf.Clamp01(patience / maxPatience);
                if(moodFactorWorst < moodFactor) moodFactorWorst = moodFactor;
            }
            Mood = CalculateMood(moodFactor);
        }

        /// <summary>
        /// A lower factor means a happier customer: up to 0.4 is Best, up to 0.7 Average, and above
        /// that Worst.
        /// </summary>
        private static CustomerMood CalculateMood(float moodFactor)
        {
            if(moodFactor <= 0.4f)
            {
                return CustomerMood.Best;
            }
            else if(moodFactor <= 0.7f)
            {
                return CustomerMood.Average;
            }
            else
            {
                return CustomerMood.Worst;
            }
        }

        /// <summary>
        /// Restarts the clock so the patience delay counts from the moment the customer starts
        /// waiting for a waiter.
        /// </summary>
        private void WaitForOrder()
        {
            stateTime = 0f;
            SetState(CustomerState.WaitingForOrder);
        }

        private void LeaveQueue()
        {
            SetTargets(queueExitPlace);
            SetState(CustomerState.LeavingLocation);
        }

        private void LeaveTable()
        {
            SetTargets(tableLogic);
            SetState(CustomerState.LeavingTable);
        }

        /// <summary>
        /// Called on one customer with the whole arriving party. It builds a single shared group
        /// and prepares every member, this one included, for a new visit by clearing money, mood
        /// and patience flags. All members get the same queue place index and are sent toward it.
        /// The CustomerGroup constructor throws before any member is touched if the party size is
        /// not 1 or 2.
        /// </summary>
        public void EnterQueue(ICustomerPropsProvider propsProvider, CustomerQueue queue, ILocationPlaceLogic queueExitPlace, ILocationPlaceLogic tableExitPlace, CustomerLogic[] customersInGroup, int queuePlaceIndex)
        {
            group = new CustomerGroup(customersInGroup);
            for(int i = 0; i < customersInGroup.Length; ++i)
            {
                CustomerLogic customer = customersInGroup[i];
                customer.propsProvider = propsProvider;
                customer.queue = queue;
                customer.group = group;
                customer.queueExitPlace = queueExitPlace;
                customer.tableExitPlace = tableExitPlace;
                customer.QueuePlaceIndex = queuePlaceIndex;
                customer.GroupIndex = i;
                customer.moneyAmount = 0; // reset the money amount
                customer.moodFactor = 0;
                customer.moodFactorWorst = 0;
                customer.Mood = CustomerMood.Best;
                customer.ForceBestMood = false;
                customer.IsPatienceLost = false;
                queue.SetEntryTransform(customer);
                customer.SetTargets(queue);
                customer.SetState(CustomerState.GoingToQueuePlace);
            }
        }

        /// <summary>
        /// Only the head of the queue restarts stateTime, so patience counts from reaching the
        /// front, not from joining the queue.
        /// </summary>
        public void ArrivedAtQueuePlace()
        {
            if(QueuePlaceIndex == 0)
            {
                stateTime = 0f;
                SetState(CustomerState.WaitingInQueueHead);
            }
            else
            {
                SetState(CustomerState.WaitingInQueue);
            }
        }

        public void MoveToNextQueuePlace()
        {
            // Customers at the head, seated or leaving are not moved. The forced state change
            // raises StateChanged even when the customer is already walking, so listeners see the
            // new target.
            if(state != CustomerState.GoingToQueuePlace && state != CustomerState.WaitingInQueue) return;
            QueuePlaceIndex--;
            SetTargets(queue);
            SetState(CustomerState.GoingToQueuePlace, true);
        }

        public override void GoToLocationPlace(ILocationPlaceLogic locationPlace)
        {
            // Only tables are handled; any other place is ignored and the state stays as it is.
            // Each member requests its own seat, and the table is kept for arrival, payment and
            // leaving.
            if(locationPlace is TableLogic)
            {
                tableLogic = locationPlace as TableLogic;
                TableSeatIndex = tableLogic.RequestCustomerSeatIndex();
                SetTargets(tableLogic);
                SetState(CustomerState.GoingToTable);
            }
        }

        public void ArrivedAtTable()
        {
            tableLogic.OnArrived(this);
            Vector3[] targetPositions, targetDirections;
            // Only the first seat target position and direction are used for the final approach.
            tableLogic.GetSeatTargets(TableSeatIndex, out targetPositions, out targetDirections);
            TargetPosition = targetPositions[0];
            TargetDirection = targetDirections[0];
            SetState(CustomerState.TakingSeat);
        }

        public void TookSeat()
        {
            // Resets the clock that the 5 second menu reading check uses; group.TookSeat raises
            // AllSeated only when every member is reading, so it fires for the last member to sit.
            stateTime = 0f;
            SetState(CustomerState.ReadingMenu);
            group.TookSeat();
        }

        public void LeaveLocation()
        {
            SetTargets(tableExitPlace);
            SetState(CustomerState.LeavingLocation);
        }

        public void LeftLocation()
        {
            SetState(CustomerState.LeftLocation);
            group.LeftLocation();
        }

        public Vector3 GetSelectedInQueuePosition()
        {
            return selectedInQueuePosition;
        }

        /// <summary>
        /// Reached through the group's OnWaiterArrived, which passes the waiter to every member.
        /// Taking an order draws the next food id from the provider and restarts patience. Serving
        /// needs the waiter to carry that exact food id; otherwise the customer keeps waiting and
        /// its patience keeps running.
        /// </summary>
        private void OnWaiterArrived(WaiterLogic waiterLogic)
        {
            switch(State)
            {
                case CustomerState.WaitingForOrder:
                    stateTime = 0f;
                    FoodId = propsProvider.NextFoodId;
                    group.MakeOrder(this);
                    SetState(CustomerState.WaitingForFood);
                    break;
                case CustomerState.WaitingForFood:
                    if(!waiterLogic.HasFood(FoodId)) break;
                    stateTime = 0f;
                    waiterLogic.DropFood(FoodId);
                    SetState(CustomerState.Eating);
                    group.ServeOrder(this);
                    group.StartEating(this);
                    break;
            }
        }
        #endregion
        #region Interface
        public bool IsPatienceLost { get; private set; }

        public string FoodId { get; private set; }

        public int QueuePlaceIndex { get; private set; }

        public int GroupIndex { get; private set; }

        public int TableSeatIndex { get; set; }

        public CustomerState State
        {
            get { return state; }
        }

        public bool ForceBestMood { get; set; }

        /// <summary>
        /// With skipEqualsCheck the assignment and StateChanged happen even when the state is
        /// unchanged. Every change except to WaitingInQueueHeadSelected sets the mood to Best, and
        /// the waiting states recompute it on the next Update.
        /// </summary>
        private void SetState(CustomerState value, bool skipEqualsCheck = false)
        {
            if(state == value && !skipEqualsCheck) return;
            state = value;
            if(value != CustomerState.WaitingInQueueHeadSelected) Mood = CustomerMood.Best; // reset temporary in-queue mood
            StateChanged(this, EventArgs.Empty);
        }

        public CustomerMood Mood
        {
            get { return mood; }
            // MoodChanged is raised only when the value actually changes.
            private set
            {
                if(mood == value) return;
                mood = value;
                MoodChanged(this, EventArgs.Empty);
            }
        }

        public float MoodFactor
        {
            get { return moodFactor; }
        }

        public ICustomerGroup Group
        {
            get { return group; }
        }

        public CharacterConfig Config { get; private set; }
        #endregion
        #region Helper classes
        public enum CustomerState
        {
            Undefined,
            GoingToQueuePlace,
            WaitingInQueue,
            WaitingInQueueHead,
            WaitingInQueueHeadSelected,
            WaitingInQueueHeadBeforeLeaving,
            GoingToTable,
            TakingSeat,
            ReadingMenu,
            WaitingForOrder,
            WaitingForFood,
            Eating,
            FinishedEating,
            WaitingBeforeLeaving,
            LeavingTable,
            LeavingLocation,
            LeftLocation
        }

        public enum CustomerMood
        {
            Best,
            Average,
            Worst
        }

        /// <summary>
        /// Holds one or two customers, with customer_2 null for a single customer. Every
        /// member-wide operation and check applies to customer_1 and, when present, customer_2.
        /// </summary>
        private class CustomerGroup : ICustomerGroup, IPausable
        {
            private CustomerLogic customer_1;
            private CustomerLogic customer_2;

            public CustomerGroup(CustomerLogic[] customers)
            {
                int amount = customers.Length;
                if(amount < 1 || amount > 2) throw new ArgumentException("Group size must be 1 or 2, provided: " + amount);
                customer_1 = customers[0];
                customer_2 = amount == 2 ? customers[1] : null;
            }

            public event EventHandler SelectedInQueue;
            public event EventHandler<global::Events.EventArgs<CustomerLogic>> OrderMade;
            public event EventHandler<global::Events.EventArgs<CustomerLogic>> OrderServed;
            public event EventHandler<global::Events.EventArgs<CustomerLogic>> StartedEating;
            public event EventHandler<global::Events.EventArgs<CustomerLogic>> FinishedEating;
            public event EventHandler AllSeated;
            public event EventHandler AllLeavingQueue;
            public event EventHandler AllLeavingTable;
            public event EventHandler AllLeftLocation;

            public void Pause()
            {
                customer_1.Pause();
                if(customer_2 != null) customer_2.Pause();
            }

            public void Unpause()
            {
                customer_1.Unpause();
                if(customer_2 != null) customer_2.Unpause();
            }

            /// <summary>
            /// True when the CustomerView on either member reports a press.
            /// </summary>
            public bool IsPressed
            {
                get
                {
                    if(customer_1.gameObject.GetComponent<CustomerView>().IsPressed) return true;
                    if(customer_2 != null && customer_2.gameObject.GetComponent<CustomerView>().IsPressed) return true;
                    return false;
                }
            }

            public int Count
            {
                get
                {
                    return customer_2 != null ? 2 : 1;
                }
            }

            public void OnWaiterArrived(WaiterLogic waiterLogic)
            {
                customer_1.OnWaiterArrived(waiterLogic);
                if(customer_2 != null) customer_2.OnWaiterArrived(waiterLogic);
            }

            public CustomerLogic[] Customers
            {
                get
                {
                    // Builds a new array on each call.
                    return customer_2 == null ? new CustomerLogic[] { customer_1 } : new CustomerLogic[] { customer_1, customer_2 };
                }
            }

            /// <summary>
            /// Features are bit flags: a member matches only if it has every bit of the requested
            /// value, and the group matches if either member does.
            /// </summary>
            public bool HasFeature(CharacterFeature feature)
            {
                bool one = (customer_1.Config.Feature & feature) == feature;
                bool two = customer_2 == null ? false : (customer_2.Config.Feature & feature) == feature;
                return one || two;
            }

            public CustomerMood WorstMood
            {
                get
                {
                    // Maps the smaller of the two members' worst factors through CalculateMood.
                    return customer_2 == null
                        ? CalculateMood(customer_1.moodFactorWorst)
                        : CalculateMood(Mathf.Min(customer_1.moodFactorWorst, customer_2.moodFactorWorst));
                }
            }

            // GroupTable interface
            public TableLogic Table
            {
                // Read from the first member; AllGoToLocationPlace sends every member to the same
                // place.
                get { return customer_1.tableLogic; }
            }

            public Vector3 CenterPosition
            {
                get { return customer_2 == null ? customer_1.gameObject.transform.position : (customer_1.gameObject.transform.position + customer_2.gameObject.transform.position) / 2f; }
            }

            public int[] TableSeatIndices
            {
                get { return customer_2 == null ? new int[] {customer_1.TableSeatIndex} : new int[]{customer_1.TableSeatIndex, customer_2.TableSeatIndex}; }
            }

            public void TookSeat()
            {
                if(AllInState(CustomerState.ReadingMenu)) AllSeated(this, EventArgs.Empty);
            }

            public bool AllInState(CustomerState state)
            {
                if(customer_1.State != state) return false;
                if(customer_2 != null && customer_2.State != state) return false;
                return true;
            }

            /// <summary>
            /// Succeeds only when every member is at the queue head and not yet selected or
            /// leaving. Both members store the same center point, the selected state keeps their
            /// current mood, and the click sound plays. Otherwise it returns false without changing
            /// anything.
            /// </summary>
            public bool SelectInQueue()
            {
                if(AllInState(CustomerState.WaitingInQueueHead))
                {
                    customer_1.selectedInQueuePosition = CenterPosition;
                    customer_1.SetState(CustomerState.WaitingInQueueHeadSelected);
                    if(customer_2 != null)
                    {
                        customer_2.selectedInQueuePosition = CenterPosition;
                        customer_2.SetState(CustomerState.WaitingInQueueHeadSelected);
                    }
                    SelectedInQueue(this, EventArgs.Empty);
                    SoundManager.Instance.PlayFx("SoundFx/click_penguin");
                    return true;
                }
                return false;
            }

            public void LeftLocation()
            {
                if(AllInState(CustomerState.LeftLocation)) AllLeftLocation(this, EventArgs.Empty);
            }

            // OrderFoodWorkflow
            public void AllWaitForOrder()
            {
                customer_1.WaitForOrder();
                if(customer_2 != null) customer_2.WaitForOrder();
            }

            public void MakeOrder(CustomerLogic customer)
            {
                OrderMade(this, new global::Events.EventArgs<CustomerLogic>(customer));
            }

            public void ServeOrder(CustomerLogic customer)
            {
                OrderServed(this, new global::Events.EventArgs<CustomerLogic>(customer));
            }

            public void StartEating(CustomerLogic customer)
            {
                StartedEating(this, new global::Events.EventArgs<CustomerLogic>(customer));
            }

            public void FinishEating(CustomerLogic customer)
            {
                FinishedEating(this, new global::Events.EventArgs<CustomerLogic>(customer));
            }

            public void AllGoToLocationPlace(ILocationPlaceLogic locationPlace)
            {
                customer_1.GoToLocationPlace(locationPlace);
                if(customer_2 != null) customer_2.GoToLocationPlace(locationPlace);
            }

            public void AllLeaveQueue()
            {
                customer_1.LeaveQueue();
                if(customer_2 != null) customer_2.LeaveQueue();
                // Raised after every member has been sent toward the queue exit.
                AllLeavingQueue(this, EventArgs.Empty);
            }

            public void AllLeaveTable()
            {
                customer_1.LeaveTable();
                if(customer_2 != null) customer_2.LeaveTable();
                AllLeavingTable(this, EventArgs.Empty);
            }

            public void AllMoveToNextQueuePlace()
            {
                customer_1.MoveToNextQueuePlace();
                if(customer_2 != null) customer_2.MoveToNextQueuePlace();
            }

            public int MoneyAmount
            {
                // Total coins of the group.
                get { return customer_2 == null ? customer_1.moneyAmount : (customer_1.moneyAmount + customer_2.moneyAmount); }
            }
        }
        #endregion
    }
}
