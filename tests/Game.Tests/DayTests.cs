using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Configs;
using Game.Characters;
using Game.Core;
using Game.LocationItems;
using Saves;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A day in a diner played by taps, and the rules a day rests on: the saved result,
    /// the tray, the trash bin, the customers' patience and the taps that do nothing.
    /// </summary>
    public class DayTests
    {
        private const string Day1 = "Configs/GameStages/Penny/day_001";
        private const string Day2 = "Configs/GameStages/Penny/day_002";

        /// <summary>A prepared profile's day 1: the world map's play button goes straight to the day start popup.</summary>
        private static readonly string[] Day1Start = { "click playButton", "wait 8" };

        /// <summary>A played profile's next start: the world map's play button, a day of the calendar, the day start popup.</summary>
        private static string[] FromCalendar(string dayPanel)
        {
            return new[] { "click playButton", "wait 3", "click " + dayPanel, "wait 8", "ui" };
        }

        /// <summary>Day 1's challenge done and its present unclaimed, Penny walks in with it: tapped, claimed, then her goodbye and the result.</summary>
        private static readonly string[] ClaimPennysPresent = { "wait 10", "tap Penny", "wait 2", "click claimButton", "wait 40", "ui" };

        /// <summary>Play, then rounds of seating, orders, serving, money and the trash bin until the day is over and its result shows.</summary>
        private static string[] PlayDay()
        {
            var commands = new List<string> { "click playButton", "wait 6" };
            for (int round = 0; round < 10; round++)
            {
                commands.AddRange(new[]
                {
                    "tap Entrance", "tap Table", "tap Entrance", "tap Table#2", "tap Entrance", "tap Table#3", "wait 2",
                    "tap Table", "tap Table#2", "tap Table#3", "wait 6",
                    "tap CounterPlace", "tap CounterPlace#2", "tap Table", "tap Table#2", "tap Table#3", "tap TrashBin", "wait 5",
                });
            }
            commands.AddRange(new[] { "wait 10", "ui" });
            return commands.ToArray();
        }

        private static int Earned(string output)
        {
            Assert.Contains("DAY SUCCESSFUL!", output);
            return int.Parse(Regex.Match(output, "earnedLabel \\(dfLabel\\).* text=\"(\\d+)\"").Groups[1].Value);
        }

        [Fact]
        public void ADayPlayedByTapsEndsInItsResultSavedInTheProfile()
        {
            string data = HostRun.PreparedProfile(1, p => { HostRun.Seen(p); p.SetBool("forceShop_penny_002", true); });
            string first = HostRun.Run(data, Day1Start.Concat(new[] { "objects" }).Concat(PlayDay()).Concat(ClaimPennysPresent).Concat(new[] { "objects" }).ToArray());
            Assert.DoesNotContain("Exception", first);
            Assert.Contains("Text [TextMesh \"30\"", first); // the cash register shows the goal
            int earned1 = Earned(first);
            Assert.Contains("Text [TextMesh \"" + earned1 + "\"", first); // and the money earned
            UserProfile profile = HostRun.Profile(data);
            Assert.True(earned1 >= 30);
            Assert.Equal(earned1, profile.CoinAmount);
            Assert.Equal(earned1, profile.GetMaxEarned(Day1));
            Assert.Equal((earned1 >= 70 ? 2 : 1) + 1, profile.StarAmount); // and the challenge's star (earn 30)
            Assert.Equal(3, profile.CrystalAmount); // Penny's present

            string second = HostRun.Run(data, FromCalendar("dayPanel(Clone)#1").Concat(PlayDay()).ToArray());
            Assert.Contains("text=\"DAY 2\"", second);
            int earned2 = Earned(second);
            profile = HostRun.Profile(data);
            Assert.Equal(Day2, profile.DayId);
            Assert.Equal(earned1 + earned2, profile.CoinAmount);
            Assert.Equal(earned2, profile.GetMaxEarned(Day2));
            Assert.True(profile.IsGoalCompleted(Day2));
        }

        [Fact]
        public void ATapOnAFullTableKeepsTheGroupWaitingAndATapOnAnEmptyCounterSendsNoOne()
        {
            string output = HostRun.Run(HostRun.PreparedProfile(1, HostRun.Seen), Day1Start.Concat(new[]
            {
                "click playButton", "wait 6", "tap Entrance", "tap Table", "wait 8",
                "tap CounterPlace", "ui",
                "tap Entrance", "tap Table", "ui",
                "tap Table#2", "ui",
            }).ToArray());

            string[] screens = output.Split(new[] { "> ui" }, StringSplitOptions.None).Skip(1).ToArray();
            Func<string, int> ticks = screen => Regex.Matches(screen, "sprite=icon-tick-small").Count;
            // The empty counter sends no waiter; the full table seats no one and sends the waiter
            // there; the group, still selected, then takes the free table without a waiter's visit.
            Assert.Equal(new[] { 0, 1, 1 }, screens.Select(ticks).ToArray());
        }

        private static void RealResources()
        {
            Player.Reset();
            HostRun.Configure(HostRun.NewDataFolder());
            SaveManager.Instance.LoadLocalUserProfile();
        }

        [Fact]
        public void CoinsAreCreditedOnlyByTheImprovementOverTheBestAndEachStarOnce()
        {
            RealResources();
            UserProfile profile = UserProfile.Current;
            int coins = profile.CoinAmount, stars = profile.StarAmount;

            profile.SetDayResult(Day1, 30, 70, 50, false); // first result: 50 coins, the goal star
            profile.SetDayResult(Day1, 30, 70, 40, false); // worse: nothing
            profile.SetDayResult(Day1, 30, 70, 80, false); // 30 more, the expert star
            profile.SetDayResult(Day1, 30, 70, 90, true);  // 10 more, the challenge star
            profile.SetDayResult(Day1, 30, 70, 90, true);  // the same again: nothing

            Assert.Equal(coins + 90, profile.CoinAmount);
            Assert.Equal(stars + 3, profile.StarAmount);
            Assert.Equal(90, profile.GetMaxEarned(Day1));
            Assert.Equal(2, profile.ScoreImprovedCount);
        }

        [Fact]
        public void TheTrayHoldsTwoDishesAndTheTrashBinTakesAShareOfTheirPriceOffTheEarnings()
        {
            RealResources();
            const string fish = "Configs/Food/Penny/fish"; // price 10
            var waiter = new GameObject("Waiter").AddComponent<WaiterLogic>();
            var tray = new List<string>();
            waiter.FoodPickedUp += (s, e) => tray.Add(e.Value);
            waiter.FoodDropped += (s, e) => tray.Remove(e.Value);
            var counter = new GameObject("CounterPlace").AddComponent<CounterPlaceLogic>();
            counter.Ready += (s, e) => { };
            counter.PickedUp += (s, e) => { };

            counter.OnArrived(waiter); // an empty counter place gives nothing
            Assert.Empty(tray);
            for (int i = 0; i < 3; i++)
            {
                counter.MakeReady(fish);
                counter.OnArrived(waiter);
            }
            Assert.Equal(new[] { fish, fish }, tray);
            Assert.Equal(fish, counter.FoodId); // the third dish stays on the counter

            var trashBin = new GameObject("TrashBin").AddComponent<TrashBinLogic>();
            trashBin.Setup("Configs/TrashBins/penny_trash_bin"); // level 0: half the price
            int penalty = 0;
            trashBin.FoodDisposed += (s, e) => penalty += e.Value;
            trashBin.OnArrived(waiter);
            trashBin.OnArrived(waiter); // an empty tray costs nothing
            Assert.Equal(10, penalty);
            Assert.Empty(tray);
        }

        private class Props : ICustomerPropsProvider
        {
            public float CustomerPatienceDelay { get { return 60; } }
            public float CustomerEatingDelay { get { return 5; } }
            public bool ForceCustomerBestMood { get { return false; } }
            public bool ForceCustomerBestMoodInQueue { get { return false; } }
            public int AddFoodPrice { get { return 0; } }
            public string NextFoodId { get { return "Configs/Food/Penny/fish"; } }
        }

        [Fact]
        public void AGroupAtTheHeadOfTheQueueLeavesWhenItsPatienceRunsOutAndTheOthersWait()
        {
            RealResources();
            var location = ConfigFactory.Instance.GetConfig<LocationConfig>("Configs/Locations/penny");
            var queue = new CustomerQueue(location.CustomerQueue);
            var exit = new CustomerGroupPlace(location.CustomerExit);
            Func<int, CustomerLogic> enter = place =>
            {
                var customer = new GameObject("Customer").AddComponent<CustomerLogic>();
                customer.Updated += (s, e) => { };
                customer.StateChanged += (s, e) => { };
                customer.MoodChanged += (s, e) => { };
                customer.EnterQueue(new Props(), queue, exit, exit, new[] { customer }, place);
                customer.Group.AllLeavingQueue += (s, e) => { };
                customer.ArrivedAtQueuePlace();
                return customer;
            };
            CustomerLogic head = enter(0), second = enter(1);

            for (int i = 0; i < 59 * 30; i++) Player.Step(1f / 30f);
            Assert.Equal(CustomerLogic.CustomerState.WaitingInQueueHead, head.State);
            Assert.Equal(CustomerLogic.CustomerMood.Worst, head.Mood);
            for (int i = 0; i < 2 * 30; i++) Player.Step(1f / 30f);
            Assert.True(head.IsPatienceLost);
            Assert.Equal(CustomerLogic.CustomerState.LeavingLocation, head.State);
            Assert.Equal(CustomerLogic.CustomerState.WaitingInQueue, second.State);
            Assert.False(second.IsPatienceLost);
        }
    }
}
