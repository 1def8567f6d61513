/*
 * Drives the dress-up flow through the host process with typed commands on prepared profiles, then
 * reads the saved profile for balances, owned items and worn avatar slots. Unlocked builds each
 * profile on top of WorldMapTests' played state. AllStepsReached fails a run in which a click
 * found no control or an exception was printed. The last test instead calls the host's scene table
 * and command executor in this process, so it can set a profile flag directly between commands.
 */
using System;
using System.Reflection;
using Saves;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Dress-up: the DressUp scene as the host's scene table creates it, opened from the map's
    /// dress-up button; then its rules: what is saved as worn, the price taken once, where the exit leads.
    /// </summary>
    public class DressUpTests
    {
        private const string Cap = "Configs/Avatar/Headwear/male_baseball_cap_01";       // 150 coins
        private const string Beanie = "Configs/Avatar/Headwear/male_beanie_01";          // 5 crystals
        private const string Bandana = "Configs/Avatar/Neckwear/male_bandana_01";        // 100 coins
        private const string NoFootwear = "Configs/Avatar/Footwear/male_none";           // free

        /// <summary>A played male profile with dress-up unlocked (and its reveal already shown).</summary>
        private static string Unlocked(int coins, int crystals, params string[] owned)
        {
            return WorldMapTests.Prepared(p =>
            {
                WorldMapTests.Played(p);
                // These run after Played, so they overwrite anything Played set for the same
                // fields.
                p.IsDressUpUnlocked = true;
                p.SetBool("isDressUpUnlockedShown", true);
                p.CoinAmount = coins;
                p.CrystalAmount = crystals;
                // Each owned id gets an amount of 1; a duplicate id just sets it again.
                foreach (var id in owned) p.SetItemAmount(id, 1);
            });
        }

        private static void AllStepsReached(string output)
        {
            // The host prints this for a click whose control it cannot find, as the price test
            // relies on, so its absence means every click landed.
            Assert.DoesNotContain("no visible control", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheDressUpButtonOpensTheRoomWhereAnItemIsBoughtAndTheExitLeadsBackToTheMap()
        {
            // With 0 coins and 10 crystals only the beanie at 5 crystals is affordable, which
            // leaves the 5 crystals checked below.
            string data = Unlocked(0, 10);

            string output = HostRun.Run(data,
                "click dressUpButton", "wait 4", "objects", "click headwearTabButton", "wait 1",
                "click UIListItemRenderer#3", "wait 2", "click purchaseButton", "wait 2", "click exitButton", "wait 4", "objects");

            AllStepsReached(output);
            Assert.Contains("DressUp [DressUpSceneController, DressUpView]", output);
            // Searching only from the exit click onward means a WorldMap listed earlier in the
            // output cannot satisfy this check.
            Assert.Contains("WorldMap [WorldMapSceneController", output.Substring(output.IndexOf("> click exitButton")));
            var profile = HostRun.Profile(data);
            Assert.Equal(5, profile.CrystalAmount);
            Assert.True(profile.HasItem(Beanie));
            Assert.Equal(Beanie, profile.AvatarHeadwearConfigId);
        }

        [Fact]
        public void FreeAndOwnedItemsAreWornAtOnceAndAPaidOneIsOnlyPreviewedUntilBought()
        {
            // Owned: the bandana. Free: no footwear. Paid, too dear: the cap (150 coins, 100 held).
            string data = Unlocked(100, 0, Bandana);

            // The renderer indexes pick items by their position in each tab's list: neckwear #3 is
            // the bandana, footwear #1 is no footwear and headwear #2 is the cap, as the asserts
            // below confirm.
            string output = HostRun.Run(data,
                "click dressUpButton", "wait 4",
                "click neckwearTabButton", "wait 1", "click UIListItemRenderer#3", "wait 2",
                "click footwearTabButton", "wait 1", "click UIListItemRenderer#1", "wait 2",
                "click headwearTabButton", "wait 1", "click UIListItemRenderer#2", "wait 2",
                "click purchaseButton", "wait 2", "ui");

            AllStepsReached(output);
            // The price label shows while the unowned cap is being previewed.
            Assert.Contains("coinPriceLabel (dfLabel)", output);
            // Buying with 100 of the 150 coins brings up a message popup instead of a sale, and
            // the balance stays at 100.
            Assert.Contains("messagePopup", output.Substring(output.IndexOf("> click purchaseButton")));
            var profile = HostRun.Profile(data);
            Assert.Equal(Bandana, profile.AvatarNeckwearConfigId);
            Assert.Equal(NoFootwear, profile.AvatarFootwearConfigId);
            // Previewing the cap does not save it as worn.
            Assert.NotEqual(Cap, profile.AvatarHeadwearConfigId);
            Assert.False(profile.HasItem(Cap));
            Assert.Equal(100, profile.CoinAmount);
        }

        [Fact]
        public void ThePriceIsTakenOnceAndTheBoughtItemThenWearsFree()
        {
            // 400 coins minus the cap's 150 gives the 250 asserted below, so a second charge would
            // show up as 100.
            string data = Unlocked(400, 0);

            string output = HostRun.Run(data,
                "click dressUpButton", "wait 4", "click headwearTabButton", "wait 1",
                "click UIListItemRenderer#2", "wait 2", "click purchaseButton", "wait 2",
                "click UIListItemRenderer#1", "wait 1", "click UIListItemRenderer#2", "wait 1", "click purchaseButton", "wait 1");

            // After switching away and back to the bought cap, the purchase button is gone, so the
            // second purchase click finds no control and nothing more is charged.
            Assert.Contains("no visible control purchaseButton", output);
            var profile = HostRun.Profile(data);
            Assert.Equal(250, profile.CoinAmount);
            Assert.True(profile.HasItem(Cap));
            Assert.Equal(Cap, profile.AvatarHeadwearConfigId);
        }

        /// <summary>
        /// OpenGameAfterDressUp lives only in memory (a day's results set it), so this runs the host's own scene
        /// table and commands in this process, on a reset stand-in engine and fresh game singletons (as at a start).
        /// </summary>
        [Fact]
        public void TheExitLeadsToTheGameOnceAfterADaysResultsAndElseToTheWorldMap()
        {
            // Called only for its effect on this process's profile state; the returned folder is
            // discarded.
            Unlocked(0, 0);
            Player.Reset();
            HostRun.ForgetGameSingletons();
            var host = Assembly.Load("Host");
            // Execute is private and static, so it is looked up with these flags and invoked with
            // a command word and its argument.
            var execute = host.GetType("Host.Program").GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Static);
            Action<string, string> run = (command, arg) => execute.Invoke(null, new object[] { command, arg });
            try
            {
                host.GetType("Host.SceneTable").GetMethod("AddAll").Invoke(null, null);
                // Boot is loaded only after the scene table is registered, and the wait of 10 lets
                // it reach the world map before the first click.
                Player.LoadScene("Boot");
                run("wait", "10");
                run("click", "dressUpButton");
                run("wait", "4");
                Assert.NotNull(GameObject.Find("DressUp"));
                run("click", "exitButton");
                run("wait", "4");
                Assert.NotNull(GameObject.Find("WorldMap"));

                // With the flag set in memory, the same exit click must now lead to the Game scene
                // and clear the flag.
                UserProfile.Current.OpenGameAfterDressUp = true;
                run("click", "dressUpButton");
                run("wait", "4");
                run("click", "exitButton");
                run("wait", "6");
                Assert.NotNull(GameObject.Find("Game"));
                Assert.Null(GameObject.Find("WorldMap"));
                Assert.False(UserProfile.Current.OpenGameAfterDressUp);
            }
            finally
            {
                Player.Reset();
            }
        }
    }
}
