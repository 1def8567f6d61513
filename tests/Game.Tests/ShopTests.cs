using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Configs;
using Prime31;
using Saves;
using Services.Gaming.Impl;
using Services.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.StandIn;
using Utils;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop, the store and the outside services, through the host, then the rules they rest on.
    /// Billing, sign-in and ads answer unpaid, signed out and no ad; only a test's own call of a stand-in hook changes that,
    /// and then the game runs in this process (InProcess) so that the hook reaches it.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// Played runs this script once on a fresh folder. It starts play, clicks through
        /// uiCharacter, taps a Character, selects it and clicks on. The waits give each scene time
        /// to open before the next click finds its control.
        /// </summary>
        private static readonly string[] FirstRun =
        {
            "click playButton", "wait 3", "click uiCharacter", "wait 1", "click uiCharacter", "wait 1", "click uiCharacter", "wait 1",
            "click uiCharacter", "wait 3", "tap Character", "wait 2", "click selectButton", "wait 3", "click uiCharacter", "wait 1",
            "click uiCharacter", "wait 1", "click uiCharacter", "wait 5",
        };

        /// <summary>Map → calendar → day 1 → (the rewarded-video offer, closed) → day start → shop.</summary>
        private static readonly string[] ToShop =
        {
            "click playButton", "wait 5", "click dayPanel", "wait 6", "click cancelButton", "wait 1", "click upgradeButton", "wait 3",
        };

        /// <summary>
        /// The folder that holds the first-run profile, shared by every Played call in this
        /// process. It stays null until the first call, so the long first-run script runs at most
        /// once.
        /// </summary>
        private static string firstRunProfile;

        /// <summary>A copy of a profile that has been through the first run (character picked, first day started).</summary>
        private static string Played(Action<UserProfile> change = null)
        {
            // Only the first call builds the shared profile. Later calls copy it and do not run
            // the script again.
            if (firstRunProfile == null)
            {
                firstRunProfile = HostRun.NewDataFolder();
                HostRun.Run(firstRunProfile, FirstRun);
            }
            string data = HostRun.NewDataFolder();
            // Only pdsave is copied into a new folder, so a job's changes and runs never touch the
            // shared profile.
            File.Copy(Path.Combine(firstRunProfile, "pdsave"), Path.Combine(data, "pdsave"));
            // With no change, the copy is returned without being loaded.
            if (change != null)
            {
                // The game's own loader and setters, which save the profile at once.
                HostRun.Configure(data);
                // Configure must come before the load, so that the loader reads the copy in the
                // new folder and not a folder set by an earlier job.
                SaveManager.Instance.LoadLocalUserProfile();
                change(UserProfile.Current);
            }
            return data;
        }

        /// <summary>
        /// Joins scripts in the order given. For example, ToShop followed by a job's own clicks
        /// becomes one list for HostRun.Run.
        /// </summary>
        private static string[] Concat(params string[][] parts)
        {
            var all = new List<string>();
            foreach (var part in parts) all.AddRange(part);
            return all.ToArray();
        }

        /// <summary>
        /// The host's own Main in this process, after the stand-in engine is reset and the test's hook is called, so that a
        /// stand-in hook (a paid purchase, a finished ad) reaches the running game. Output is what the host prints.
        /// </summary>
        private static string InProcess(string data, Action hook, params string[] commands)
        {
            // The resets come before the hook, so they cannot clear the purchase or ad result the
            // hook sets up for this run.
            Player.Reset();
            HostRun.ForgetGameSingletons();
            GoogleIAB.TestReset();
            PlayGameServices.TestReset();
            hook();
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            var output = new StringWriter();
            try
            {
                // Commands go in one per line, and a final quit is added so that Main returns
                // after the last one.
                Console.SetIn(new StringReader(string.Join("\n", commands) + "\nquit\n"));
                Console.SetOut(output);
                // Main is found by reflection, public or not, so the host's real entry point runs
                // inside this process where the hook was set.
                MethodInfo main = Assembly.Load("Host").GetType("Host.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                // A non-zero exit code from Main fails the job here, before its own asserts run.
                Assert.Equal(0, (int)main.Invoke(null, new object[] { new[] { "--data", data } }));
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                Player.Reset();
                GoogleIAB.TestReset();
                PlayGameServices.TestReset();
            }
            return output.ToString();
        }

        // ---- Jobs through the host ----

        [Fact]
        public void TheShopUpgradesARugAndBuysATvButRefusesTheCounterForTooFewCoins()
        {
            // The profile starts with 700 coins, enough for the rug and the TV but not for the
            // counter afterwards.
            string data = Played(p => p.CoinAmount = 700);
            // The four itemSelectRight_0 clicks move the first entertainment slot's choice before
            // purchaseButton. The asserts show it lands on tv_1.
            string output = HostRun.Run(data, Concat(ToShop, new[]
            {
                "click rugUpgradeButton", "wait 2", "click purchaseButton", "wait 2", "click closeButton", "wait 2",
                "click entertainmentUpgradeButton", "wait 3",
                "click itemSelectRight_0", "wait 1", "click itemSelectRight_0", "wait 1", "click itemSelectRight_0", "wait 1", "click itemSelectRight_0", "wait 1",
                "click purchaseButton", "wait 2", "click closeButton", "wait 2",
                "click counterUpgradeButton", "wait 2", "click purchaseButton", "wait 2", "ui", "click okButton", "wait 2", "ui",
            }));

            UserProfile profile = HostRun.Profile(data);
            Assert.Equal(1, profile.GetItemUpgradeLevel("Configs/Rugs/penny_rug"));
            Assert.True(profile.HasItem("Configs/Entertainments/tv_1"));
            Assert.Equal("Configs/Entertainments/tv_1", profile.EntertainmentId_0);
            // 700 − 120 − 500 = 80 coins are left after the rug and the TV. The counter is then
            // refused with the funds popup, and its level stays 0.
            Assert.Equal(700 - 120 - 500, profile.CoinAmount);
            Assert.Equal(0, profile.GetItemUpgradeLevel("Configs/Counters/penny_counter"));
            Assert.Contains("You do not have enough coins.", output);
            Assert.Contains("purchaseFundsPopup", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheStoreSellsCoinsForCrystalsAndARealMoneyPackFailsUnpaidUnlessATestPays()
        {
            // 30 crystals are enough for the crystal-priced coin pack behind itemPanel(Clone)#7.
            string data = Played(p => p.CrystalAmount = 30);
            // itemPanel(Clone)#5 is clicked after the coin deal. It goes to GoogleIAB, which
            // answers unpaid in an ordinary run, so it fails.
            string output = HostRun.Run(data, Concat(ToShop, new[]
            {
                "click purchaseCoinsButton", "wait 3", "click itemPanel(Clone)#7", "wait 3", "click okButton", "wait 1",
                "click itemPanel(Clone)#5", "wait 3", "ui",
            }));
            var coinPack = ConfigFactoryFor<StoreItemConfig>("Configs/StoreItems/coin_pack_0");
            UserProfile profile = HostRun.Profile(data);
            // The coin total must be exactly the pack's amount, so the failed real-money attempt
            // added nothing.
            Assert.Equal(coinPack.CoinAmount, profile.CoinAmount);
            Assert.Equal(30 - coinPack.CrystalPrice, profile.CrystalAmount);
            Assert.Contains("GoogleIAB: purchaseProduct(", output);
            Assert.Contains("Purchase failed, please try again later", output);

            // This run continues from the profile the first run saved, so the crystals expected
            // below build on the 30 − price left there.
            var crystalPack = ConfigFactoryFor<StoreItemConfig>("Configs/StoreItems/crystal_pack_0");
            // The calendar's second opening offers the starter pack first: closed.
            output = InProcess(data, GoogleIAB.TestCompleteNextPurchase, "click playButton", "wait 5", "click closeButton", "wait 1", "click dayPanel", "wait 6",
                "click upgradeButton", "wait 3", "click purchaseCrystalsButton", "wait 3", "click itemPanel(Clone)#1", "wait 3", "ui");
            Assert.Contains("Purchase successful!", output);
            // With the hook the purchase completes and the crystal pack's amount is added to what
            // the first run left.
            Assert.Equal(30 - coinPack.CrystalPrice + crystalPack.CrystalAmount, HostRun.Profile(data).CrystalAmount);
        }

        [Fact]
        public void TheStarterPackIsOfferedFromTheCalendarAndGoesToBilling()
        {
            string data = Played();
            HostRun.Run(data, "click playButton", "wait 5");   // the calendar's first opening shows its hint instead
            // The copy is made after the hint run. Both folders now stand at the calendar's second
            // opening, where the starter pack shows, one for the unpaid run and one for the paid
            // run.
            string paidData = HostRun.NewDataFolder();
            File.Copy(Path.Combine(data, "pdsave"), Path.Combine(paidData, "pdsave"));

            // Unpaid, purchaseButton reaches billing and fails, so the profile never gets the
            // pack.
            string output = HostRun.Run(data, "click playButton", "wait 5", "ui", "click purchaseButton", "wait 3", "ui");
            Assert.Contains("text=\"STARTER PACK\"", output);
            Assert.Contains("Purchase failed, please try again later", output);
            Assert.False(HostRun.Profile(data).HasItem("Configs/StoreItems/starter_pack"));

            // The same clicks with a paid purchase. The hook makes GoogleIAB complete it.
            InProcess(paidData, GoogleIAB.TestCompleteNextPurchase, "click playButton", "wait 5", "click purchaseButton", "wait 5");
            UserProfile profile = HostRun.Profile(paidData);
            Assert.True(profile.HasItem("Configs/StoreItems/starter_pack"));
            // Owning the pack fills the three entertainment slots in this order.
            Assert.Equal(new[] { "Configs/Entertainments/tv_1", "Configs/Entertainments/fireplace_1", "Configs/Entertainments/sea_lion_1" },
                new[] { profile.EntertainmentId_0, profile.EntertainmentId_1, profile.EntertainmentId_2 });
        }

        [Fact]
        public void RestoringPurchasesWithNothingOwnedFailsAfterItsWait()
        {
            // The ui before wait 31 shows the please-wait message. After the 31 seconds the
            // restore gives up with the failure text.
            string output = HostRun.Run(Played(), "click settingsButton", "wait 1", "click restoreButton", "wait 2", "ui", "wait 31", "ui");
            Assert.Contains("Restoring your purchases. Please wait...", output);
            // The store is asked again, after its query at the start has been answered.
            Assert.Contains("GoogleIAB: queryInventory(", output.Substring(output.IndexOf("> click restoreButton")));
            Assert.Contains("Restoring purchases failed, please try again later", output);
        }

        [Fact]
        public void TheRewardedVideoSaysSorryWithoutAnAdAndCreditsCrystalsWhenATestLetsItFinish()
        {
            string output = HostRun.Run(Played(), "click playButton", "wait 5", "click dayPanel", "wait 6", "click watchButton", "wait 2", "ui");
            Assert.Contains("Sorry, cannot show ads right now, please try again later!", output);

            string data = Played();
            // The expected credit is the crystal_pack_2 reward's amount.
            int reward = ConfigFactoryFor<RewardConfig>("Configs/Rewards/crystal_pack_2").Amount;
            output = InProcess(data, Advertisement.TestLetNextAdFinish, "click playButton", "wait 5", "click dayPanel", "wait 6",
                "click watchButton", "wait 3", "click claimButton", "wait 5");
            Assert.Contains("[UnityAds] show result: Finished", output);
            // The saved crystal total must equal one reward, credited after claimButton.
            Assert.Equal(reward, HostRun.Profile(data).CrystalAmount);
        }

        [Fact]
        public void ADayEndingWithTenThousandCoinsEarnsTheAchievementAndReportsItSignedOut()
        {
            // Marking things seen and claiming day 1's challenge reward keep popups from
            // interrupting the day. 10000 coins meets the earn_coins_total achievement when the
            // day ends.
            string data = Played(p => { HostRun.Seen(p); p.SetChallengeRewardClaimed(HostRun.DayId(1)); p.CoinAmount = 10000; });
            // wait 400 lets the played day run to its end.
            string output = HostRun.Run(data, "click playButton", "wait 5", "click dayPanel", "wait 6", "click cancelButton", "wait 1",
                "click playButton", "wait 400");
            Assert.True(HostRun.Profile(data).IsAchivementEarned("Configs/Achievements/earn_coins_total"));
            // Signed out, the game asks to authenticate and sends no unlockAchievement, yet the
            // achievement is still saved in the profile.
            Assert.Contains("PlayGameServices: authenticate", output);
            Assert.DoesNotContain("unlockAchievement", output);
        }

        [Fact]
        public void RateUsComesOnTheSecondResultAndRateOpensTheStore()
        {
            // Results were seen once before; day 1's intro and tutorial are seen and its present claimed.
            string data = Played(p =>
            {
                HostRun.Seen(p);
                p.SetChallengeRewardClaimed(HostRun.DayId(1));
                // With the counter already at 1, this day's result is the second, the one that
                // brings rate-us.
                p.SetInt("appRatedDayNumCounter", 1);
            });
            // wait 400 lets the day end, and replayFailedDayButton moves past the result so that
            // ui shows the rate popup.
            string output = HostRun.Run(data, "click playButton", "wait 5", "click dayPanel", "wait 6", "click cancelButton", "wait 1",
                "click playButton", "wait 400", "click replayFailedDayButton", "wait 3", "ui", "click rateButton", "wait 2");
            Assert.Contains("rateButton", output);
            // Rate opens a market URL and saves appRated as true.
            Assert.Contains("OpenURL: market://", output);
            Assert.True(HostRun.Profile(data).GetBool("appRated"));
        }

        [Fact]
        public void PlayGamesToggleSavesAndSwapsItsIconAndTheLeaderboardWaitsForSignIn()
        {
            // The service starts enabled, so the first run tries silent authentication before the
            // toggle.
            string data = Played();
            string output = HostRun.Run(data, "click settingsButton", "wait 1", "click googlePlayGameButton", "wait 1", "ui");
            Assert.Contains("PlayGameServices: attemptSilentAuthentication", output);
            Assert.Contains("sprite=icon-googleplaygames-off", output);
            // The toggle's state is saved at once under _isGamingServiceDisabled, and its icon
            // turns to the off sprite.
            Assert.True(HostRun.Profile(data).GetBool("_isGamingServiceDisabled"));

            // The second run starts disabled and toggles back on. The leaderboard is then asked
            // for while signed out.
            output = HostRun.Run(data, "click settingsButton", "wait 1", "click googlePlayGameButton", "wait 1", "click settingsButton", "wait 1",
                "click playButton", "wait 5", "click leaderboardButton", "wait 1");
            Assert.False(HostRun.Profile(data).GetBool("_isGamingServiceDisabled"));
            Assert.DoesNotContain("attemptSilentAuthentication", output);   // it started disabled
            Assert.Contains("PlayGameServices: authenticate", output);
            // The leaderboard waits for sign-in: the game asks to authenticate and shows no
            // boards.
            Assert.DoesNotContain("showLeaderboards", output);
        }

        // ---- The rules the jobs rest on ----

        /// <summary>A fresh profile of this process in a new data folder, loaded by the game's own loader.</summary>
        private static UserProfile FreshProfile()
        {
            // The resets drop the player and game singletons from earlier jobs, and a new folder
            // makes the loader create a new profile.
            Player.Reset();
            HostRun.ForgetGameSingletons();
            HostRun.Configure(HostRun.NewDataFolder());
            SaveManager.Instance.LoadLocalUserProfile();
            return UserProfile.Current;
        }

        [Fact]
        public void StoreItemsGrantTheirAmountsConsumablesEveryTimeAndTheRestOnlyOnce()
        {
            UserProfile profile = FreshProfile();
            var crystals = ConfigFactory.Instance.GetConfig<StoreItemConfig>("Configs/StoreItems/crystal_pack_1");
            var coins = ConfigFactory.Instance.GetConfig<StoreItemConfig>("Configs/StoreItems/coin_pack_1");
            var starter = ConfigFactory.Instance.GetConfig<StoreItemConfig>("Configs/StoreItems/starter_pack");
            // Two kinds are checked: the two packs are consumable and the starter pack is not.
            Assert.True(crystals.IsConsumable && coins.IsConsumable && !starter.IsConsumable);

            // Buying the consumable crystal pack twice grants its crystals twice, and the pack is
            // never recorded as an owned item.
            StoreItemUtil.ProcessPurchasedItem("Configs/StoreItems/crystal_pack_1");
            StoreItemUtil.ProcessPurchasedItem("Configs/StoreItems/crystal_pack_1");
            Assert.Equal(2 * crystals.CrystalAmount, profile.CrystalAmount);
            Assert.False(profile.HasItem("Configs/StoreItems/crystal_pack_1"));

            // The coin pack adds its coins and takes its crystal price from the crystals already
            // granted.
            StoreItemUtil.ProcessPurchasedItem("Configs/StoreItems/coin_pack_1");
            Assert.Equal(coins.CoinAmount, profile.CoinAmount);
            Assert.Equal(2 * crystals.CrystalAmount - coins.CrystalPrice, profile.CrystalAmount);

            // The non-consumable starter pack is processed twice but grants its contents once: its
            // coins and crystals are added a single time, and it is recorded as owned.
            StoreItemUtil.ProcessPurchasedItem("Configs/StoreItems/starter_pack");
            StoreItemUtil.ProcessPurchasedItem("Configs/StoreItems/starter_pack");
            Assert.True(profile.HasItem("Configs/StoreItems/starter_pack"));
            Assert.Equal(coins.CoinAmount + starter.CoinAmount, profile.CoinAmount);
            Assert.Equal(2 * crystals.CrystalAmount - coins.CrystalPrice + starter.CrystalAmount, profile.CrystalAmount);
            Assert.True(profile.HasItem("Configs/Entertainments/sea_lion_1"));
            Assert.Equal(2, profile.GetItemUpgradeLevel("Configs/Skates/waiter_skates"));
            Assert.Equal(1, profile.GetItemUpgradeLevel("Configs/TableLayouts/penny_basic_table_layout"));
            // purchasedCrystalAmount counts crystals gained from packs, 2 × crystal pack + starter
            // pack. The coin pack's crystal price is not taken off it.
            Assert.Equal(crystals.CrystalAmount * 2 + starter.CrystalAmount, profile.GetInt("purchasedCrystalAmount"));
        }

        [Fact]
        public void TheStarterPackIsOfferedAtMostOnceAnHourAndNeverOnceOwned()
        {
            // Setting the hint as shown lets the first opening show the offer instead of the hint.
            string data = Played(p => p.SetBool("isCalendarHintShown", true));
            Func<bool> offered = () => HostRun.Run(data, "click playButton", "wait 5", "ui").Contains("text=\"STARTER PACK\"");
            Assert.True(offered());
            // A second run right after is inside the hour, so no offer appears.
            Assert.False(offered());

            Action<bool> anHourAgo = owned =>
            {
                // The profile is loaded in this process and changed with the game's setters, which
                // write it to the folder the next run reads.
                HostRun.Configure(data);
                SaveManager.Instance.LoadLocalUserProfile();
                // The offer's timestamp is set 61 minutes back in UTC ticks, just past the hour.
                UserProfile.Current.SetString("promoteServicePackTimeStamp", DateTime.UtcNow.AddMinutes(-61).Ticks.ToString());
                // Only the owned case sets the pack's amount, so the offer is refused even after
                // the hour.
                if (owned) UserProfile.Current.SetItemAmount("Configs/StoreItems/starter_pack", 1);
            };
            anHourAgo(false);
            Assert.True(offered());
            anHourAgo(true);
            Assert.False(offered());
        }

        [Fact]
        public void SignedOutTheGamingServiceQueuesItsCommandsAndRunsThemInOrderAfterSignIn()
        {
            // The engine and the services are reset so that the game service starts signed out.
            // Its actions are read from the messages sent to Application's log callback.
            Player.Reset();
            PlayGameServices.TestReset();
            var log = new List<string>();
            Application.RegisterLogCallback((message, stack, type) => log.Add(message));
            try
            {
                var game = new GooglePlayGame();
                game.ReportScore(321, "board");
                game.ShowLeaderboardUI();
                game.ReportAchievement("achievement_x", 1f);
                // Three frames of 1/30 s give the service time to act. Signed out, it only asks to
                // authenticate and holds the three commands.
                for (int i = 0; i < 3; i++) Player.Step(1f / 30f);
                Assert.Contains("PlayGameServices: authenticate", log);
                Assert.DoesNotContain(log, m => m.Contains("submitScore") || m.Contains("showLeaderboards") || m.Contains("unlockAchievement"));

                game.IsEnabled = false;
                game.ShowAchievementsUI();   // disabled: not even queued
                game.IsEnabled = true;
                // Sign-in is given only after IsEnabled is back on, so the queued commands can
                // run.
                PlayGameServices.TestSignIn();
                for (int i = 0; i < 3; i++) Player.Step(1f / 30f);
                int score = log.IndexOf("PlayGameServices: submitScore(board, 321)");
                int board = log.IndexOf("PlayGameServices: showLeaderboards");
                int achievement = log.IndexOf("PlayGameServices: unlockAchievement(achievement_x)");
                // The held commands must run in the order they were given: score, then
                // leaderboard, then achievement. On failure the whole log is shown.
                Assert.True(score >= 0 && score < board && board < achievement, string.Join("\n", log));
                Assert.DoesNotContain("PlayGameServices: showAchievements", log);
            }
            finally
            {
                // The callback is removed and the service reset, so later jobs neither log into
                // this list nor start signed in.
                Application.RegisterLogCallback(null);
                PlayGameServices.TestReset();
            }
        }

        /// <summary>
        /// Configures a new, unused folder so the config factory can be read without touching a
        /// job's own data folder.
        /// </summary>
        private static T ConfigFactoryFor<T>(string id)
        {
            HostRun.Configure(HostRun.NewDataFolder());
            return ConfigFactory.Instance.GetConfig<T>(id);
        }
    }
}
