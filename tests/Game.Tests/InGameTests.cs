using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Configs;
using Game.Challenges;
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
    /// In the game scene: the day start popup and boosters, a challenge and its present, pause, the
    /// results, a tutorial, a forced shop hint and a cut scene, each through the host; then the rules
    /// they rest on.
    /// </summary>
    public class InGameTests
    {
        /// <summary>The engine stand-in and the game's singletons as at a process start.</summary>
        private static void Fresh()
        {
            // Reset comes first: the singletons forgotten next held engine objects that Reset has
            // just discarded.
            Player.Reset();
            HostRun.ForgetGameSingletons();
        }

        /// <summary>The world map's play button, then the calendar's panel of that day (day 1 opens directly).</summary>
        private static string[] OpenDay(int dayNumber)
        {
            // The calendar panel's suffix is one less than the day, so day 8 clicks
            // "dayPanel(Clone)#7" and day 2 clicks "#1".
            return dayNumber == 1
                ? new[] { "click playButton", "wait 8" }
                : new[] { "click playButton", "wait 3", "click dayPanel(Clone)#" + (dayNumber - 1), "wait 8" };
        }

        /// <summary>Seats, orders, serves and collects by taps, over about four minutes of game time.</summary>
        private static string[] PlayByTaps(params string[] alsoTap)
        {
            // Each of the 45 rounds taps the three customers and three tables, then the three
            // counter places; the waits alone come to 6 × 0.4 + 3 × 0.3 = 3.3 seconds a round.
            var commands = new List<string>();
            for (int i = 0; i < 45; i++)
            {
                foreach (string name in new[] { "Customer", "Customer#2", "Customer#3", "Table", "Table#2", "Table#3" })
                {
                    commands.Add("tap " + name);
                    commands.Add("wait 0.4");
                    // Any extra names are tapped after every one of the six customer and table
                    // taps, so each extra name adds six taps a round; with none given, as in the
                    // tutorial test, nothing is added.
                    commands.AddRange(alsoTap.Select(n => "tap " + n));
                }
                foreach (string name in new[] { "CounterPlace", "CounterPlace#2", "CounterPlace#3" })
                {
                    commands.Add("tap " + name);
                    commands.Add("wait 0.3");
                }
            }
            return commands.ToArray();
        }

        /// <summary>
        /// Joins the parts in order, so a test can put OpenDay, its own steps and PlayByTaps into
        /// one command list.
        /// </summary>
        private static string[] Commands(params IEnumerable<string>[] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>What the first `ui` or `objects` after the last (or the first) such command printed.</summary>
        private static string Screen(string output, string command, bool firstTime = false)
        {
            // Finds the echo of the command as the host printed it, "> " plus the command and a
            // newline; by default the last such echo, or the first when firstTime is set.
            int at = firstTime ? output.IndexOf("> " + command + "\n", StringComparison.Ordinal) : output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
            Assert.True(at >= 0, "no command " + command + " in\n" + output);
            // Searches only from the command's echo onward, then adds at to get back to an index
            // in the whole output; with no match the regex index is 0, so start equals at and the
            // next assert fails.
            int start = Regex.Match(output.Substring(at), "\n> (ui|objects)\n").Index + at;
            Assert.True(start > at, "no ui after " + command);
            // Skipping three characters passes the "\n> " of the ui line itself, so this finds the
            // next command's echo. The screen runs up to that echo, or to the end of the output if
            // there is none.
            int end = output.IndexOf("\n> ", start + 3, StringComparison.Ordinal);
            return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
        }

        // ---- one test per job ----

        [Fact]
        public void TheDayStartPopupShowsTheDayAndTurnsBoostersWithoutCrystalsToTheStore()
        {
            // Day 1 without Seen and with no crystals: the popup can be filled in, but play cannot
            // be paid for.
            string folder = HostRun.PreparedProfile(1);
            string output = HostRun.Run(folder, Commands(OpenDay(1), new[] {
                "click boosterSelectRight_0", "wait 0.5", "click boosterSelectRight_0", "wait 0.5",
                "click boosterIcon_1", "wait 0.5", "ui",
                "click playButton", "wait 1", "ui", "click okButton", "wait 2", "ui" }));

            // The last "click boosterIcon_1" is followed by the ui that shows both chosen
            // boosters, cash_picker and speed_skater, costing 7 between them.
            string popup = Screen(output, "click boosterIcon_1");
            Assert.Contains("text=\"DAY 1\"", popup);
            Assert.Contains("goalLabel (dfLabel) at 512,159 size 32x32 text=\"30\"", popup);
            Assert.Contains("text=\"Earn 30 coins\"", popup);
            Assert.Contains("totalCostLabel (dfLabel) at 637,558 size 16x32 text=\"7\"", popup);
            Assert.Contains("You do not have enough crystals.", Screen(output, "click playButton"));
            Assert.Contains("purchaseFundsPopup", Screen(output, "click okButton"));
            // The chosen boosters are saved even though the day never started: LastStartedDayId
            // stays empty and no crystals were taken.
            UserProfile profile = HostRun.Profile(folder);
            Assert.Equal("Configs/Boosters/cash_picker", profile.BoosterId_0);
            Assert.Equal("Configs/Boosters/speed_skater", profile.BoosterId_1);
            Assert.Equal(0, profile.CrystalAmount);
            Assert.True(string.IsNullOrEmpty(profile.LastStartedDayId));
        }

        [Fact]
        public void ATappedBoosterRunsDownItsSecondsWhileAPassiveOneNeedsNoTap()
        {
            // Ten crystals pay for the same two boosters, 7 in all, leaving the 3 asserted at the
            // end.
            string folder = HostRun.PreparedProfile(1, p => { HostRun.Seen(p); p.CrystalAmount = 10; });
            string output = HostRun.Run(folder, Commands(OpenDay(1), new[] {
                "click boosterSelectRight_0", "wait 0.5", "click boosterIcon_1", "wait 0.5", "click playButton", "wait 4", "ui",
                "click boosterButton_0", "wait 0.5", "click boosterButton_1", "wait 5", "ui" }));

            // "wait 4" comes before any booster button is tapped, so this screen has the icons but
            // no countdown label yet.
            string before = Screen(output, "wait 4");
            string after = Screen(output, "wait 5");
            Assert.Contains("texture=speed_skater", before);
            Assert.Contains("texture=cash_picker", before);
            Assert.DoesNotContain("boosterProgressLabel", before);
            // The countdown is read 5.5 seconds after the taps, and the test accepts 50 to 55
            // seconds left.
            int secondsLeft = int.Parse(Regex.Match(after, "boosterProgressLabel \\(dfLabel\\)[^\\n]*text=\"(\\d+)\"").Groups[1].Value);
            Assert.InRange(secondsLeft, 50, 55);
            Assert.Equal(3, HostRun.Profile(folder).CrystalAmount);
        }

        [Fact]
        public void CleanedSpillsCompleteTheChallengeAndItsPresentGivesCrystalsOnce()
        {
            // Day 8 with days 1 to 7 won; this profile is read before the run so the crystal and
            // star gains can be compared with it.
            string folder = HostRun.PreparedProfile(8);
            UserProfile before = HostRun.Profile(folder);
            string output = HostRun.Run(folder, Commands(OpenDay(8), new[] {
                "ui", "click playButton", "wait 3", "tap FixableItem", "wait 8", "ui", "tap FixableItem", "wait 8", "ui",
                "wait 35", "objects", "wait 300", "ui", "click presentBadge", "wait 2", "ui", "click claimButton", "wait 3", "ui" }));

            // The first "wait 8" is the one inside OpenDay, so this is the day start popup showing
            // the challenge text.
            Assert.Contains("text=\"Clean up 2 spilled milkshakes\"", Screen(output, "wait 8", true));
            // The bar's icon rides on the progress: half way after the first spill, gone when done.
            Assert.Contains("challengeIcon (dfTextureSprite) at 480,0", Screen(output, "tap FixableItem", true));
            // The waiter, idle since the last spill, falls asleep.
            Assert.Contains("ZParticle", Screen(output, "wait 35"));
            // After 300 idle seconds the results are shown: the challenge icon has gone from the
            // bar and the challenge reads COMPLETE.
            Assert.DoesNotContain("challengeIcon", Screen(output, "wait 300"));
            Assert.Contains("challengeLabel (dfLabel) at 432,354 size 230x32 text=\"COMPLETE\"", Screen(output, "wait 300"));
            Assert.Contains("presentBadge (dfSprite)", Screen(output, "wait 300"));
            Assert.Contains("text=\"3 CRYSTALS\"", Screen(output, "click presentBadge"));
            Assert.Contains("presentBadgeClaimed", Screen(output, "click claimButton"));
            UserProfile after = HostRun.Profile(folder);
            Assert.True(after.IsChallengeCompleted(HostRun.DayId(8)));
            Assert.True(after.IsChallengeRewardClaimed(HostRun.DayId(8)));
            // The present adds exactly its 3 crystals, and the challenge adds one star.
            Assert.Equal(before.CrystalAmount + 3, after.CrystalAmount);
            Assert.Equal(before.StarAmount + 1, after.StarAmount);
        }

        [Fact]
        public void PauseMutesShowsHelpAndQuitsToTheMap()
        {
            // Seen skips the intro and the tutorial, so the pause button can be reached right
            // after play.
            string folder = HostRun.PreparedProfile(1, HostRun.Seen);
            string output = HostRun.Run(folder, Commands(OpenDay(1), new[] {
                "click playButton", "wait 3", "click pauseButton", "wait 1", "click soundButton", "wait 0.5",
                "click helpButton", "wait 1", "ui", "click closeButton", "wait 1",
                "click quitButton", "wait 1", "ui", "click okButton", "wait 8", "ui" }));

            Assert.Contains("text=\"HOW TO PLAY\"", Screen(output, "click helpButton"));
            Assert.Contains("Quit to the world map?", Screen(output, "click quitButton"));
            Assert.Contains("navArrowRight", Screen(output, "click okButton"));
            // The sound button tapped in the pause menu leaves the profile muted.
            Assert.True(HostRun.Profile(folder).IsSoundMuted);
        }

        [Fact]
        public void AMissedGoalOffersUpgradeWhichReloadsTheDayWithTheShopOpen()
        {
            // Day 4 played with no taps for 300 seconds, so the goal cannot be reached.
            string folder = HostRun.PreparedProfile(4);
            string output = HostRun.Run(folder, Commands(OpenDay(4), new[] {
                "click playButton", "wait 300", "ui", "click upgradeButton", "wait 10", "ui" }));

            Assert.Contains("text=\"GOAL NOT MET\"", Screen(output, "wait 300"));
            Assert.Contains("shopUI", Screen(output, "click upgradeButton"));
            UserProfile profile = HostRun.Profile(folder);
            Assert.False(profile.IsGoalCompleted(HostRun.DayId(4)));
            // The failed day is not completed and stays the profile's current day, so the reload
            // opens day 4 again.
            Assert.Equal(HostRun.DayId(4), profile.DayId);
        }

        [Fact]
        public void TheMainTutorialLeadsThroughTheFirstCustomerToItsEnd()
        {
            // Only the intro is marked seen, so day 1's tutorial is still due, which the next line
            // checks first.
            string folder = HostRun.PreparedProfile(1, p => p.SetBool("pennyDinerIntroCutSceneShown", true));
            Assert.False(HostRun.Profile(folder).IsTutorialShown(HostRun.DayId(1)));
            string output = HostRun.Run(folder, Commands(OpenDay(1), new[] { "click playButton", "wait 8", "ui" }, PlayByTaps()));

            // OpenDay(1) and the play step each end in "wait 8"; Screen takes the last one, the
            // screen after play, where the tutorial arrow shows.
            Assert.Contains("arrowSprite (dfTextureSprite)", Screen(output, "wait 8"));
            UserProfile profile = HostRun.Profile(folder);
            Assert.True(profile.IsTutorialShown(HostRun.DayId(1)));
            Assert.True(profile.GetBool("isChallengeBarHintShown"));
        }

        [Fact]
        public void PennysSecondDayForcesTheShopOnce()
        {
            // With the shop-opened hint already marked shown, only the forced shop of day 2 is
            // left to appear.
            string folder = HostRun.PreparedProfile(2, p => p.SetBool("isShopOpenedHintShown", true));
            string output = HostRun.Run(folder, Commands(OpenDay(2), new[] {
                "ui", "click playButton", "wait 5", "ui", "click closeButton", "wait 3", "click playButton", "wait 3", "ui" }));

            // The only "wait 8" is OpenDay's, followed by "ui", so this is the day start popup
            // carrying the shop hint.
            Assert.Contains("Visit the shop to upgrade your diner!", Screen(output, "wait 8"));
            Assert.Contains("shopUI", Screen(output, "wait 5"));
            // OpenDay(2) also has a "wait 3", but the last one follows the second play. The game
            // is running there, with no shop, so the shop was forced only on the first play.
            Assert.Contains("pauseButton", Screen(output, "wait 3"));
            Assert.DoesNotContain("shopUI", Screen(output, "wait 3"));
            Assert.True(HostRun.Profile(folder).GetBool("forceShop_penny_002"));
        }

        [Fact]
        public void PennysIntroPlaysOnceAtTheFirstDay()
        {
            // No Seen here, so the intro cut scene is still due on day 1.
            string folder = HostRun.PreparedProfile(1);
            // Eight taps on the cut scene view, 1.5 seconds apart, to step through its lines.
            var clicks = Enumerable.Range(0, 8).SelectMany(i => new[] { "click character3dCutsceneView", "wait 1.5" });
            string output = HostRun.Run(folder, Commands(OpenDay(1), new[] { "click playButton", "wait 6", "ui" }, clicks, new[] { "wait 3", "objects" }));

            Assert.Contains("text=\"Great to see you here!\"", Screen(output, "wait 6"));
            Assert.True(HostRun.Profile(folder).GetBool("pennyDinerIntroCutSceneShown"));

            // A second run on the same data folder reads the saved flag, so the cut scene view
            // does not appear.
            string again = HostRun.Run(folder, Commands(OpenDay(1), new[] { "click playButton", "wait 6", "ui" }));
            Assert.DoesNotContain("character3dCutsceneView", Screen(again, "wait 6"));
        }

        // ---- the rules ----

        [Fact]
        public void BoosterSlotsSkipEachOthersBoostersWrapAroundAndCostTheirConfiguredCrystalsAtPlay()
        {
            // Twenty crystals, enough for three boosters, so the charge at play can be checked.
            string folder = HostRun.PreparedProfile(1, p => { HostRun.Seen(p); p.CrystalAmount = 20; });
            string output = HostRun.Run(folder, Commands(OpenDay(1), new[] {
                "click boosterSelectLeft_0", "wait 0.5", "click boosterSelectLeft_0", "wait 0.5", "ui",
                "click boosterIcon_1", "wait 0.5", "click boosterSelectRight_2", "wait 0.5", "ui",
                "click boosterCancel_1", "wait 0.5", "ui", "click playButton", "wait 4" }));

            // Empty slot 0 takes the first free id (speed_skater); left from the first wraps to the last.
            Assert.Contains("boosterIcon_0 (dfTextureSprite) at 215,322 size 128x128 texture=cheers", Screen(output, "click boosterSelectLeft_0"));
            // With all three slots filled, cheers, speed_skater and cash_picker, the total is 11.
            string three = Screen(output, "click boosterSelectRight_2");
            Assert.Contains("boosterIcon_1 (dfTextureSprite) at 448,322 size 128x128 texture=speed_skater", three);
            Assert.Contains("boosterIcon_2 (dfTextureSprite) at 681,322 size 128x128 texture=cash_picker", three);
            Assert.Contains("totalCostLabel (dfLabel) at 637,558 size 32x32 text=\"11\"", three);
            // Cancelling slot 1 removes speed_skater: 11 − 3 = 8.
            Assert.Contains("totalCostLabel (dfLabel) at 637,558 size 16x32 text=\"8\"", Screen(output, "click boosterCancel_1"));
            UserProfile profile = HostRun.Profile(folder);
            // Only the final choice is charged at play: 20 − 8 = 12.
            Assert.Equal(12, profile.CrystalAmount);
            // An empty slot may be saved as null or as an empty string; both are compared as null.
            Assert.Equal(new[] { "Configs/Boosters/cheers", null, "Configs/Boosters/cash_picker" },
                new[] { profile.BoosterId_0, string.IsNullOrEmpty(profile.BoosterId_1) ? null : profile.BoosterId_1, profile.BoosterId_2 });
        }

        /// <summary>
        /// A bare location component; the challenges read MoneyEarned and the boosters from it.
        /// </summary>
        private static LocationLogic Location()
        {
            return new GameObject("GameLocation").AddComponent<LocationLogic>();
        }

        private static void SetPrivate(object target, string property, object value)
        {
            // Finds the property whether its setter is public or not; GetProperty returns null for
            // an unknown name, so a misspelt name fails with a NullReferenceException.
            target.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static ChallengeConfig Challenge(string type, params object[] args)
        {
            // The type name is the short challenge name in the Game.Challenges namespace; _Args
            // holds the positional arguments passed to ChallengeFactory.Create.
            var config = new ChallengeConfig { TypeName = "Game.Challenges." + type };
            config._Args = args;
            return config;
        }

        private static CustomerLogic Customer(CharacterFeature feature, string foodId = null)
        {
            // Only the character's feature and the ordered food are set, by reflection.
            var customer = new GameObject("Customer").AddComponent<CustomerLogic>();
            SetPrivate(customer, "Config", new CharacterConfig { Feature = feature });
            SetPrivate(customer, "FoodId", foodId);
            return customer;
        }

        private static TableLogic Table(bool decorated, bool party, int money = 0)
        {
            var table = new GameObject("Table").AddComponent<TableLogic>();
            SetPrivate(table, "IsDecorated", decorated);
            SetPrivate(table, "IsParty", party);
            SetPrivate(table, "MoneyAmount", money);
            return table;
        }

        private static ChallengeBase Started(ChallengeConfig config, LocationLogic location)
        {
            // The challenge gets an empty ProgressChanged handler before any progress is reported.
            ChallengeBase challenge = ChallengeFactory.Create(config, location);
            challenge.ProgressChanged += (s, e) => { };
            return challenge;
        }

        [Fact]
        public void EachChallengeCompletesByItsOwnRule()
        {
            // No profile is loaded here; the data folder is configured so that the configs and
            // food ids can be read from the built resources.
            Fresh();
            HostRun.Configure(HostRun.NewDataFolder());
            LocationLogic location = Location();

            // EarnMoney: progress is earned / target; with "true" a day with boosters never counts.
            ChallengeBase earn = Started(Challenge("EarnMoney", 100), location);
            earn.Start();
            // 60 of 100 gives progress 0.6; 130 reaches the target and completes the challenge.
            location.MoneyEarned = 60; earn.Update();
            Assert.Equal(0.6f, earn.Progress, 3);
            location.MoneyEarned = 130; earn.Update();
            Assert.True(earn.IsCompleted);
            // MoneyEarned is still 130 from above, yet with "true" and a booster created before
            // Start the progress stays 0.
            ChallengeBase noBoosters = Started(Challenge("EarnMoney", 100, "true"), location);
            location.CreateBoosters(new[] { "Configs/Boosters/cash_picker" });
            noBoosters.Start(); noBoosters.Update();
            Assert.Equal(0f, noBoosters.Progress);

            // ServeFood by id counts only that dish; by feature every dish with it; "true" resets on another dish.
            ChallengeBase soup = Started(Challenge("ServeFood", 2, "Configs/Food/Penny/soup", "true"), location);
            // The count goes soup 1, fish 0 (reset by "true"), soup 1, so the target of 2 is not
            // yet met.
            soup.CustomerServed(Customer(CharacterFeature.Male, "Configs/Food/Penny/soup"));
            soup.CustomerServed(Customer(CharacterFeature.Male, "Configs/Food/Penny/fish"));
            soup.CustomerServed(Customer(CharacterFeature.Male, "Configs/Food/Penny/soup"));
            Assert.False(soup.IsCompleted);
            // The fourth dish brings the count to 2 and completes the challenge.
            soup.CustomerServed(Customer(CharacterFeature.Male, "Configs/Food/Penny/soup"));
            Assert.True(soup.IsCompleted);
            // Fish does not count toward the Special feature and lobster does, as the two asserts
            // show.
            ChallengeBase specials = Started(Challenge("ServeFood", 1, FoodFeature.Special), location);
            specials.CustomerServed(Customer(CharacterFeature.Male, "Configs/Food/Penny/fish"));
            Assert.False(specials.IsCompleted);
            specials.CustomerServed(Customer(CharacterFeature.Male, "Configs/Food/Penny/lobster"));
            Assert.True(specials.IsCompleted);

            // ServeCustomersInARow with a feature: a customer without it breaks the row.
            ChallengeBase girls = Started(Challenge("ServeCustomersInARow", 2, CharacterFeature.Female), location);
            // Female 1, Male 0, Female 1, which shows as "1/2"; the next female brings the row to
            // 2.
            girls.CustomerServed(Customer(CharacterFeature.Female));
            girls.CustomerServed(Customer(CharacterFeature.Male));
            girls.CustomerServed(Customer(CharacterFeature.Female));
            Assert.Equal("1/2", girls.Label);
            girls.CustomerServed(Customer(CharacterFeature.Female));
            Assert.True(girls.IsCompleted);

            // PickUpMoneyInARow: a visit to a table without money breaks the row.
            ChallengeBase pickUp = Started(Challenge("PickUpMoneyInARow", 2), location);
            // Money 10 counts 1, an empty table resets to 0, then 10 and 10 reach 2.
            pickUp.WaiterArrivedAtTable(Table(false, false, 10));
            pickUp.WaiterArrivedAtTable(Table(false, false, 0));
            pickUp.WaiterArrivedAtTable(Table(false, false, 10));
            Assert.False(pickUp.IsCompleted);
            pickUp.WaiterArrivedAtTable(Table(false, false, 10));
            Assert.True(pickUp.IsCompleted);

            // SeatCoupleAtDecoratedTable: a boy and a girl at the decorated table; SeatCustomerAtPartyTable: the party table, with the feature.
            ChallengeBase couple = Started(Challenge("SeatCoupleAtDecoratedTable", 1), location);
            // A couple at a plain table and a lone boy at the decorated table do not count; only
            // the couple at the decorated table does.
            couple.CustomerGroupSeated(new Group(Table(false, false), CharacterFeature.Male | CharacterFeature.Female));
            couple.CustomerGroupSeated(new Group(Table(true, false), CharacterFeature.Male));
            Assert.False(couple.IsCompleted);
            couple.CustomerGroupSeated(new Group(Table(true, false), CharacterFeature.Male | CharacterFeature.Female));
            Assert.True(couple.IsCompleted);
            // A girl at a plain table and a boy at the party table do not count; a girl at the
            // party table does.
            ChallengeBase party = Started(Challenge("SeatCustomerAtPartyTable", 1, CharacterFeature.Female), location);
            party.CustomerGroupSeated(new Group(Table(false, false), CharacterFeature.Female | CharacterFeature.Party));
            party.CustomerGroupSeated(new Group(Table(false, true), CharacterFeature.Male | CharacterFeature.Party));
            Assert.False(party.IsCompleted);
            party.CustomerGroupSeated(new Group(Table(false, true), CharacterFeature.Female | CharacterFeature.Party));
            Assert.True(party.IsCompleted);
        }

        /// <summary>A seated group: only what the seating challenges read.</summary>
        private sealed class Group : ICustomerGroup
        {
            /// <summary>
            /// A combined bitmask of the group's character features.
            /// </summary>
            private readonly CharacterFeature features;

            public Group(TableLogic table, CharacterFeature features)
            {
                Table = table;
                this.features = features;
            }

            public TableLogic Table { get; private set; }

            public bool HasFeature(CharacterFeature feature)
            {
                // True only when every bit of the asked feature is set, so a Male | Female group
                // has Male, but a Male group does not have Male | Female.
                return (features & feature) == feature;
            }

#pragma warning disable 67
            /// <summary>
            /// These events are never raised; warning 67 about unused events is turned off around
            /// them.
            /// </summary>
            public event EventHandler SelectedInQueue;
            public event EventHandler<Events.EventArgs<CustomerLogic>> OrderMade;
            public event EventHandler<Events.EventArgs<CustomerLogic>> OrderServed;
            public event EventHandler<Events.EventArgs<CustomerLogic>> StartedEating;
            public event EventHandler<Events.EventArgs<CustomerLogic>> FinishedEating;
            public event EventHandler AllSeated;
            public event EventHandler AllLeavingQueue;
            public event EventHandler AllLeavingTable;
            public event EventHandler AllLeftLocation;
#pragma warning restore 67
            /// <summary>
            /// Members the seating challenges do not read throw NotSupportedException, so any use
            /// of them fails the test at once.
            /// </summary>
            public void AllMoveToNextQueuePlace() { throw new NotSupportedException(); }
            public void AllGoToLocationPlace(ILocationPlaceLogic locationPlace) { throw new NotSupportedException(); }
            public void OnWaiterArrived(WaiterLogic waiterLogic) { throw new NotSupportedException(); }
            public CustomerLogic.CustomerMood WorstMood { get { throw new NotSupportedException(); } }
            public bool SelectInQueue() { throw new NotSupportedException(); }
            public int Count { get { throw new NotSupportedException(); } }
            public int MoneyAmount { get { throw new NotSupportedException(); } }
            public int[] TableSeatIndices { get { throw new NotSupportedException(); } }
            public CustomerLogic[] Customers { get { throw new NotSupportedException(); } }
            public Vector3 CenterPosition { get { throw new NotSupportedException(); } }
            public bool IsPressed { get { throw new NotSupportedException(); } }
            public void Pause() { throw new NotSupportedException(); }
            public void Unpause() { throw new NotSupportedException(); }
        }
    }
}
