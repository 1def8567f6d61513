/*
 * Holds the state of one table: its config, world position, seat places, waiter positions, seated
 * customer group, money left behind, fixing progress, and decorated and party flags. Setup copies
 * the config's places offset by the table position. SeatCustomerGroup claims an empty, fixed table
 * for a group. Customers draw seat indices from a pool, and when the group leaves, the seats
 * return to the pool and the group's money stays on the table. Waiter arrivals collect that money,
 * pass the waiter on to the group, or start fixing, and progress changes are reported through
 * events.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Characters;
using Configs;
using Events;
using Game.Characters;
using Sounds;

namespace Game.LocationItems
{
    public class TableLogic : MonoBehaviour, IFixableItemLogic, ILocationPlaceLogic
    {
        public event EventHandler MoneyAdded;
        public event EventHandler MoneyPickedUp;
        public event EventHandler<EventArgs<int, string>> FoodAdded;
        public event EventHandler<EventArgs<int, string>> FoodRemoved;
        public event EventHandler<EventArgs<string>> TopItemAdded;
        public event EventHandler TopItemRemoved;
        public event EventHandler WaiterArrived;
        public event EventHandler CoupleArrivedAtDecorated;
        public event EventHandler PartyCustomerArrivedAtParty;
        public event EventHandler FixingStarted;
        public event EventHandler FixingStopped;
        public event EventHandler FixingProgressChanged;

        /// <summary>
        /// 1 means fixed; IsFixed compares against exactly 1.
        /// </summary>
        private float fixingProgress = 1f;

        private IList<LocationPlaceConfig> seatPlaces;
        private Vector3[] waiterPositions;
        private ICustomerGroup customerGroup;
        /// <summary>
        /// Makes the couple or party event fire once per group; reset when the group leaves.
        /// </summary>
        private bool effectShownForCustomerGroup;
        /// <summary>
        /// Pool of free seat indices; RequestCustomerSeatIndex takes from it and
        /// OnCustomerGroupAllLeavingTable puts seats back.
        /// </summary>
        private List<int> availableSeatIndices;
        private WaiterLogic waiter;

        public void Setup(TableLayoutLogic layoutLogic, bool isDecorated, Vector3 position)
        {
            // The config is looked up by the layout's table upgrade config id, so the layout's
            // proxies must exist first.
            TableConfig = ConfigFactory.Instance.GetConfig<TableConfig>(layoutLogic.TableUpgradeLogic.ConfigId);
            LayoutLogic = layoutLogic;
            IsDecorated = isDecorated;
            Position = position;

            transform.position = position;
            seatPlaces = LocationPlaceConfig.Translate(TableConfig.SeatPlaces, position);
            // Starts with every seat free. Example: 4 seats give {0, 1, 2, 3}.
            availableSeatIndices = new List<int>(Enumerable.Range(0, seatPlaces.Count));

            IList<LocationPlaceConfig> tableWaiterPlaces = TableConfig.WaiterPlaces;
            waiterPositions = new Vector3[tableWaiterPlaces.Count];
            for (int i = 0; i < tableWaiterPlaces.Count; i++) {
                // Config waiter places are relative, so each is offset by the table's position.
                waiterPositions[i] = tableWaiterPlaces[i].Position + position;
            }
        }

        public void MakeParty(string itemPropId)
        {
            // The flag keeps this table out of later party and free-table selection in
            // TableLayoutLogic.
            IsParty = true;
            TopItemAdded(this, new EventArgs<string>(itemPropId));
        }

        public Vector3 QueueMarkPosition {
            // The first waiter position serves as the queue mark.
            get { return waiterPositions[0]; }
        }

        public void GetTargets(global::Characters.CharacterLogic characterLogic, out Vector3[] positions, out Vector3[] directions)
        {
            // A waiter gets every waiter position, a customer only the target of its own seat, and
            // any other character gets nulls.
            if (characterLogic is WaiterLogic) {
                positions = waiterPositions;
                directions = null;
            } else if (characterLogic is CustomerLogic) {
                int tableSeatIndex = (characterLogic as CustomerLogic).TableSeatIndex;
                positions = new Vector3[] { seatPlaces[tableSeatIndex].Target };
                directions = null;
            } else {
                positions = null;
                directions = null;
            }
        }

        public Vector3 CreeperPosition {
            get { return TableConfig.CreeperPosition + Position; }
        }

        public void GetSeatTargets(int tableSeatIndex, out Vector3[] positions, out Vector3[] directions)
        {
            // Returns the seat's position and facing, while GetTargets returns the seat's walk
            // target.
            positions = new Vector3[] { seatPlaces[tableSeatIndex].Position };
            directions = new Vector3[] { seatPlaces[tableSeatIndex].Direction };
        }

        public void OnArrived(global::Characters.CharacterLogic characterLogic)
        {
            // Money takes priority: if there is money, the waiter collects it and the group is not
            // notified on that visit. The fixing check runs after either branch.
            if (characterLogic is WaiterLogic) {
                waiter = characterLogic as WaiterLogic;
                WaiterArrived(this, EventArgs.Empty);
                if (MoneyAmount > 0) {
                    MoneyPickedUp(this, EventArgs.Empty);
                    MoneyAmount = 0;
                } else if (customerGroup != null) {
                    customerGroup.OnWaiterArrived(characterLogic as WaiterLogic);
                }

                if (!IsFixed && waiter.CanFixItems) {
                    if (FixingStarted != null) {
                        FixingStarted(this, EventArgs.Empty);
                    }
                }
            } else if (characterLogic is CustomerLogic) {
                // Only the first customer of a group to arrive triggers this; a couple needs both
                // Male and Female features, and the decorated check comes before the party check.
                if (!effectShownForCustomerGroup) {
                    effectShownForCustomerGroup = true;
                    if (IsDecorated && customerGroup.HasFeature(CharacterFeature.Male) && customerGroup.HasFeature(CharacterFeature.Female)) {
                        CoupleArrivedAtDecorated(this, EventArgs.Empty);
                    } else if (IsParty && customerGroup.HasFeature(CharacterFeature.Party)) {
                        PartyCustomerArrivedAtParty(this, EventArgs.Empty);
                    }
                }
            }
        }

        public void OnLeft(global::Characters.CharacterLogic characterLogic)
        {
            // Clears the stored waiter only if it is the one leaving, but any waiter leaving an
            // unfixed table reports that fixing stopped.
            if (characterLogic == waiter) {
                waiter = null;
            }
            if (characterLogic is WaiterLogic && !IsFixed) {
                if (FixingStopped != null) {
                    FixingStopped(this, EventArgs.Empty);
                }
            }
        }

        public float FixingProgress {
            get {
                return fixingProgress;
            }
            set {
                // Clamps to 0..1 and ignores unchanged values. If the current waiter cannot fix
                // and a listener exists, it reports a stop and keeps the old value. Reaching 1
                // reports the end of fixing. Example: setting 1.3 stores 1 and raises
                // FixingStopped.
                float clampedValue = Mathf.Clamp01(value);
                if (fixingProgress != clampedValue) {
                    if (waiter != null && !waiter.CanFixItems && FixingStopped != null) {
                        FixingStopped(this, EventArgs.Empty);
                        return;
                    }
                    fixingProgress = clampedValue;
                    if (FixingProgressChanged != null) {
                        FixingProgressChanged(this, EventArgs.Empty);
                    }
                    if (fixingProgress == 1f) {
                        if (FixingStopped != null) {
                            FixingStopped(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public void AutoPickUpMoney()
        {
            if (MoneyAmount > 0) {
                // Unlike a waiter's pickup in OnArrived, this passes the amount in the event args.
                MoneyPickedUp(this, new EventArgs<int>(MoneyAmount));
                MoneyAmount = 0;
            }
        }

        public bool IsFixed {
            get {
                return fixingProgress == 1f;
            }
        }

        public bool IsEmpty {
            get {
                // Money not yet collected also counts as occupied, so it blocks seating.
                return customerGroup == null && MoneyAmount == 0;
            }
        }

        // Group

        public bool IsGroupPressed {
            get {
                return customerGroup != null && customerGroup.IsPressed;
            }
        }

        public bool SeatCustomerGroup(ICustomerGroup customerGroup)
        {
            // Requires an empty, fixed table with enough free seats. Example: 4 free seats and a
            // group of 5 returns false. Events are hooked before the group is sent to the table.
            if (IsEmpty && IsFixed && availableSeatIndices.Count >= customerGroup.Count) {
                this.customerGroup = customerGroup;
                customerGroup.AllLeavingTable += OnCustomerGroupAllLeavingTable;
                customerGroup.StartedEating += OnCustomerStartedEating;
                customerGroup.FinishedEating += OnCustomerFinishedEating;
                customerGroup.AllGoToLocationPlace(this);
                return true;
            }
            return false;
        }

        private void OnCustomerStartedEating(object sender, EventArgs<CustomerLogic> args)
        {
            CustomerLogic customerLogic = args.Value;
            FoodAdded(this, new EventArgs<int, string>(customerLogic.TableSeatIndex, customerLogic.FoodId));
        }

        private void OnCustomerFinishedEating(object sender, EventArgs<CustomerLogic> args)
        {
            CustomerLogic customerLogic = args.Value;
            FoodRemoved(this, new EventArgs<int, string>(customerLogic.TableSeatIndex, customerLogic.FoodId));
        }

        private void OnCustomerGroupAllLeavingTable(object sender, EventArgs args)
        {
            // Returns the group's seats to the pool, leaves its money, unhooks the events and
            // frees the table for the next group.
            int[] tableSeatIndices = customerGroup.TableSeatIndices;
            for (int i = 0; i < tableSeatIndices.Length; i++) {
                availableSeatIndices.Add(tableSeatIndices[i]);
            }
            // Overwrites rather than adds, because seating needs the table to hold no money.
            MoneyAmount = customerGroup.MoneyAmount;
            if (MoneyAmount > 0) {
                MoneyAdded(this, EventArgs.Empty);
            }
            
            customerGroup.AllLeavingTable -= OnCustomerGroupAllLeavingTable;
            customerGroup.StartedEating -= OnCustomerStartedEating;
            customerGroup.FinishedEating -= OnCustomerFinishedEating;

            customerGroup = null;

            effectShownForCustomerGroup = false;
        }

        // Internal methods

        public int RequestCustomerSeatIndex()
        {
            int availableIndexCount = availableSeatIndices.Count;
            if (availableIndexCount == 0) {
                throw new Exception("No available seat indices");
            }
            // Picks a random free seat and removes it from the pool so no two customers share it.
            int indexOfSeatIndex = UnityEngine.Random.Range(0, availableIndexCount);
            int seatIndex = availableSeatIndices[indexOfSeatIndex];
            availableSeatIndices.RemoveAt(indexOfSeatIndex);
            return seatIndex;
        }

        public TableConfig TableConfig {
            get;
            private set;
        }

        public ICustomerGroup CustomerGroup {
            get { return customerGroup; }
        }

        public TableLayoutLogic LayoutLogic {
            get;
            private set;
        }

        public Vector3 Position {
            get;
            private set;
        }

        public int MoneyAmount {
            get;
            private set;
        }

        public bool IsDecorated {
            get;
            private set;
        }

        public bool IsParty {
            get;
            private set;
        }
    }
}
