/*
 * Describes a group of customers handled as one unit. It raises events as the group is selected,
 * seated, orders, eats and leaves. It accepts commands to advance in the queue or go to a location
 * place. It exposes its members, table, seat indices, money and a single worst mood.
 */
using System;
using UnityEngine;
using Configs;
using Game.LocationItems;
using Game.Core;

namespace Game.Characters
{
    public interface ICustomerGroup : IPausable
    {
        event EventHandler SelectedInQueue;
        /// <summary>
        /// The order and eating events carry the individual CustomerLogic they concern, while the
        /// group-wide events carry no data.
        /// </summary>
        event EventHandler<Events.EventArgs<CustomerLogic>> OrderMade;
        event EventHandler<Events.EventArgs<CustomerLogic>> OrderServed;
        event EventHandler<Events.EventArgs<CustomerLogic>> StartedEating;
        event EventHandler<Events.EventArgs<CustomerLogic>> FinishedEating;
        event EventHandler AllSeated;
        event EventHandler AllLeavingQueue;
        event EventHandler AllLeavingTable;
        event EventHandler AllLeftLocation;

        void AllMoveToNextQueuePlace();
        void AllGoToLocationPlace(ILocationPlaceLogic locationPlace);
        void OnWaiterArrived(WaiterLogic waiterLogic);

        CustomerLogic.CustomerMood WorstMood { get; }
        bool SelectInQueue();
        int Count { get; }
        int MoneyAmount { get; }
        int[] TableSeatIndices { get; }
        CustomerLogic[] Customers { get; }
        TableLogic Table { get; }
        bool HasFeature(CharacterFeature feature);
        Vector3 CenterPosition { get; }
        bool IsPressed { get; }
    }
}
