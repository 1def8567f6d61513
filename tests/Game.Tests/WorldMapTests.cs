/*
 * Drives the world map, calendar, settings, help, credits and unlock cut-scene through host runs,
 * then checks ProgressUtil's stage and day rules directly. Prepared writes each starting profile
 * with the game's own load, setters and save, so the host reads it as the game would. GoalMet
 * marks a day's goal as reached by its flag alone. After cuts a run's output from a command's echo
 * onward, so an assert only sees what followed that command. AllStepsReached fails a run in which
 * the host printed that a control or object was missing, or any exception.
 */
using System;
using Saves;
using UnityEngine.StandIn;
using Utils;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The world map through the host, then the rules it rests on: stage unlocking and star checks, and the calendar's day locks.
    /// </summary>
    public class WorldMapTests
    {
        /// <summary>
        /// The three stage ids the map and the rules refer to.
        /// </summary>
        private const string Penny = "Configs/GameStages/penny_days";
        private const string Bruno = "Configs/GameStages/bruno_days";
        private const string Yaki = "Configs/GameStages/yaki_days";

        /// <summary>
        /// A data folder whose profile is written the game's own way: loaded (new) by SaveManager,
        /// changed through UserProfile, saved by SaveManager.
        /// </summary>
        internal static string Prepared(Action<UserProfile> change)
        {
            return Prepared(HostRun.NewDataFolder(), change);
        }

        internal static string Prepared(string data, Action<UserProfile> change)
        {
            // The game is pointed at the folder, changed and then saved, so the next host run
            // reads exactly this profile.
            HostRun.Configure(data);
            SaveManager.Instance.LoadLocalUserProfile();
            change(UserProfile.Current);
            SaveManager.Instance.SaveLocalUserProfile();
            return data;
        }

        /// <summary>A profile past the first-run intro, with Penny's diner played.</summary>
        internal static void Played(UserProfile profile)
        {
            profile.SelectCharacter(true);
            profile.SetIsStagePlayed(Penny);
        }

        private static void GoalMet(UserProfile profile, string dayId)
        {
            // The day's goal flag is a bool under this prefix plus the day id. The rules and the
            // calendar treat it as the goal reached.
            profile.SetBool("_dGlCm@" + dayId, true);
        }

        /// <summary>The output after the echo of the given command.</summary>
        private static string After(string output, string command)
        {
            // Looks for the echo line "> command". If the command was run more than once, the cut
            // starts at its first echo. The rest of the output is kept, so an assert also sees
            // later commands.
            int at = output.IndexOf("> " + command + "\n", StringComparison.Ordinal);
            Assert.True(at >= 0, command + " was not run");
            return output.Substring(at);
        }

        private static void AllStepsReached(string output)
        {
            // Strings the host prints when a scripted step cannot find its target.
            Assert.DoesNotContain("no visible control", output);
            Assert.DoesNotContain("no active object", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheMapFlicksToADinerAndPlaysItOrGivesTheSignsTheLockedAndTheStarsMessages()
        {
            // Penny's day 30 goal opens Bruno's diner. With its unlock already shown and 39 stars,
            // it stays one star short of 40.
            string data = Prepared(p =>
            {
                Played(p);
                GoalMet(p, "Configs/GameStages/Penny/day_030");
                p.SetStageUnlockedShown(Bruno);
                p.SetInt("_starAmount", 39);
            });

            // The flick left brings Yaki's diner into reach on the map. Each okButton closes the
            // message before the next tap.
            string output = HostRun.Run(data,
                "tap under_construction_sign", "wait 1", "ui", "click okButton", "wait 1",
                "flick left", "wait 2", "tap yakis_diner", "wait 1", "ui", "click okButton", "wait 1",
                "tap brunos_diner", "wait 1", "ui");
            AllStepsReached(output);
            Assert.Contains("Penguin City is opening soon", After(output, "tap under_construction_sign"));
            Assert.Contains("Yaki's diner opens when you reach the goal of day 30 at Bruno's.", After(output, "tap yakis_diner"));
            Assert.Contains("You have 39 of 40 stars needed to play this diner.", After(output, "tap brunos_diner"));
            // Tapping Bruno's diner saves it as the stage even while it is refused.
            Assert.Equal(Bruno, HostRun.Profile(data).StageId);

            // At 40 stars the same tap loads the game at Bruno's first day and marks the stage as
            // played.
            Prepared(data, p => p.SetInt("_starAmount", 40));
            output = HostRun.Run(data, "tap brunos_diner", "wait 5", "objects");
            Assert.Contains("Game [GameSceneController", output);
            var profile = HostRun.Profile(data);
            Assert.Equal("Configs/GameStages/Bruno/day_001", profile.DayId);
            Assert.True(profile.IsStagePlayed(Bruno));
        }

        [Fact]
        public void TheFirstPlayRunsTheIntroAndOpensTheFirstDayWithThePickedPenguin()
        {
            string data = HostRun.NewDataFolder();

            // wait 38 lets the intro run to the pick. Then Character#1 is tapped and selected, and
            // wait 30 lets the first day load.
            string output = HostRun.Run(data,
                "click playButton", "wait 2", "objects", "wait 38", "tap Character#1", "wait 1", "click selectButton", "wait 30", "objects");

            AllStepsReached(output);
            Assert.Contains("GameStartIntro", After(output, "click playButton"));
            Assert.Contains("Game [GameSceneController", After(output, "click selectButton"));
            var profile = HostRun.Profile(data);
            Assert.True(profile.IsCharacterSelected);
            Assert.True(profile.IsMale);
            Assert.True(profile.IsStagePlayed(Penny));
            Assert.Equal("Configs/GameStages/Penny/day_001", profile.DayId);
        }

        [Fact]
        public void TheCalendarRefusesALockedDayAndLoadsAnUnlockedOne()
        {
            // Only day 1's goal is met. As the asserts show, dayPanel(Clone)#1 opens day 2, so #2
            // is day 3, which needs day 2's goal.
            string data = Prepared(p =>
            {
                Played(p);
                GoalMet(p, "Configs/GameStages/Penny/day_001");
            });

            string output = HostRun.Run(data,
                "click playButton", "wait 2", "click dayPanel(Clone)#2", "wait 1", "ui", "click okButton", "wait 1",
                "click achievementsButton", "wait 1", "click dayPanel(Clone)#1", "wait 5", "objects");

            AllStepsReached(output);
            Assert.Contains("text=\"PENNY'S DINER\"", output);
            Assert.Contains("Reach the goal of the previous day first.", After(output, "click dayPanel(Clone)#2"));
            // Play Games is signed out: the button asks it to sign in.
            Assert.Contains("PlayGameServices: authenticate", After(output, "click achievementsButton"));
            Assert.Contains("Game [GameSceneController", After(output, "click dayPanel(Clone)#1"));
            Assert.Equal("Configs/GameStages/Penny/day_002", HostRun.Profile(data).DayId);
        }

        [Fact]
        public void AnUpdatedProfileClaimsTheAppUpdateRewardAsCrystalsOnce()
        {
            // A played profile created in bundle version 1.3.0 counts as updated, and the world
            // map offers the update reward.
            string data = Prepared(p =>
            {
                Played(p);
                p.SetGamePlayed();
                p.SetString("_createdInBundleVersion", "1.3.0");
            });

            string output = HostRun.Run(data, "ui", "click claimButton", "wait 4");
            AllStepsReached(output);
            Assert.Contains("text=\"20 CRYSTALS\"", output);
            Assert.Equal(20, HostRun.Profile(data).CrystalAmount);

            // After the claim, the next start shows no claim button, so the reward is given once.
            Assert.DoesNotContain("claimButton", HostRun.Run(data, "ui"));
        }

        [Fact]
        public void TheSoundToggleIsSavedAndStaysOffAtTheNextStart()
        {
            string data = Prepared(Played);

            // The sound toggle is saved at once, and the next start shows it off.
            AllStepsReached(HostRun.Run(data, "click settingsButton", "wait 1", "click soundButton", "wait 1"));
            Assert.True(HostRun.Profile(data).IsSoundMuted);

            string output = HostRun.Run(data, "click settingsButton", "wait 1", "ui");
            Assert.Contains("sprite=icon-sound-off", output);
        }

        [Fact]
        public void HelpTurnsThroughItsFourPages()
        {
            // After "click nextButton" starts at the first next click, so the last ui, after three
            // pages turned, must show page 4.
            string output = HostRun.Run(HostRun.NewDataFolder(),
                "click settingsButton", "wait 1", "click helpButton", "wait 1", "ui",
                "click nextButton", "wait 1", "click nextButton", "wait 1", "click nextButton", "wait 1", "ui");

            AllStepsReached(output);
            Assert.Contains("texture=HelpPage_01", After(output, "click helpButton"));
            Assert.Contains("texture=HelpPage_04", After(output, "click nextButton"));
        }

        [Fact]
        public void CreditsOpenTheContactPrivacyFacebookAndTwitterLinks()
        {
            string output = HostRun.Run(HostRun.NewDataFolder(),
                "click settingsButton", "wait 1", "click infoButton", "wait 2",
                "click contactButton", "wait 1", "click privacyPolicyButton", "wait 1",
                "click facebookButton", "wait 1", "click twitterButton", "wait 1");

            AllStepsReached(output);
            Assert.Contains("OpenURL: mailto:", After(output, "click contactButton"));
            Assert.Contains("OpenURL: http://www.dinerstudio.example/privacy/", After(output, "click privacyPolicyButton"));
            Assert.Contains("OpenURL: http://facebook.com/", After(output, "click facebookButton"));
            Assert.Contains("OpenURL: https://twitter.com/", After(output, "click twitterButton"));
        }

        [Fact]
        public void AnUnlockedDinerPlaysItsCutSceneOnceThenTheMapsInterstitial()
        {
            // Penny's day 30 goal and 40 stars unlock Bruno's diner. The game-played and version
            // settings also bring the update-reward claim after the cut-scene.
            string data = Prepared(p =>
            {
                Played(p);
                GoalMet(p, "Configs/GameStages/Penny/day_030");
                p.SetInt("_starAmount", 40);
                p.SetGamePlayed();
                p.SetString("_createdInBundleVersion", "1.3.0");
            });

            // The cut-scene runs over the waits. Clicking uiCharacter ends it, and the map then
            // shows the claim button.
            string output = HostRun.Run(data, "objects", "wait 8", "ui", "wait 17", "click uiCharacter", "wait 3", "ui");
            AllStepsReached(output);
            Assert.Contains("BrunosDinerUnlocked]", output);
            Assert.Contains("Penny's told me such wonderful things about you!", After(output, "wait 8"));
            Assert.Contains("claimButton", After(output, "click uiCharacter"));
            var profile = HostRun.Profile(data);
            Assert.True(profile.IsStageUnlockedShown(Bruno));
            Assert.Equal(Bruno, profile.StageId);

            // The unlock is saved as shown, so the next start plays no cut-scene.
            string again = HostRun.Run(data, "objects");
            Assert.DoesNotContain("BrunosDinerUnlocked", again);
        }

        // Rules: stage unlocking and star checks

        [Fact]
        public void EachDinerOpensWithTheLastGoalOfTheOneBeforeAndTheStarsItsFirstDayAsks()
        {
            // The empty change leaves UserProfile.Current as a new profile. ProgressUtil reads it
            // in this process, so the setters below take effect at once without a host run.
            Prepared(p => { });
            var profile = UserProfile.Current;
            Assert.True(ProgressUtil.CanPlayStage(Penny));
            Assert.False(ProgressUtil.IsLevelRequiredForStageCompleted(Bruno));
            Assert.False(ProgressUtil.IsLevelRequiredForStageCompleted(Yaki));

            // Penny's day 29 goal is not enough. Only day 30's opens Bruno's diner.
            GoalMet(profile, "Configs/GameStages/Penny/day_029");
            Assert.False(ProgressUtil.IsLevelRequiredForStageCompleted(Bruno));
            GoalMet(profile, "Configs/GameStages/Penny/day_030");
            Assert.True(ProgressUtil.IsLevelRequiredForStageCompleted(Bruno));
            Assert.False(ProgressUtil.IsLevelRequiredForStageCompleted(Yaki));

            // Bruno's first day asks 40 stars: the full requirement while short, none once reached.
            profile.SetInt("_starAmount", 39);
            Assert.Equal(40, ProgressUtil.StarAmountRequiredForStage(Bruno));
            Assert.False(ProgressUtil.CanPlayStage(Bruno));
            profile.SetInt("_starAmount", 40);
            Assert.Equal(0, ProgressUtil.StarAmountRequiredForStage(Bruno));
            Assert.True(ProgressUtil.CanPlayStage(Bruno));

            // Yaki's asks Bruno's last goal and 90 stars, unless its stars are waived.
            GoalMet(profile, "Configs/GameStages/Bruno/day_030");
            // Bruno's last goal is met but there are only 40 of 90 stars. The waiver alone makes
            // Yaki's diner playable.
            Assert.False(ProgressUtil.CanPlayStage(Yaki));
            profile.SetStageStarPrerequisiteWaived(Yaki);
            Assert.True(ProgressUtil.CanPlayStage(Yaki));
        }

        // Rules: calendar day locks

        [Fact]
        public void ADayOpensWithThePreviousDaysGoalAndItsStarsUnlessTheStageWaivesThem()
        {
            // Penny's day 6 asks 6 stars; the goals of days 1 to 5 are met, day 6's is not.
            string data = Prepared(p =>
            {
                Played(p);
                // "day_00" + day gives day_001 to day_005. The pattern only holds for single-digit
                // days.
                for (int day = 1; day <= 5; day++) GoalMet(p, "Configs/GameStages/Penny/day_00" + day);
                p.SetInt("_starAmount", 5);
            });
            string output = HostRun.Run(data, "click playButton", "wait 2", "ui",
                "click dayPanel(Clone)#5", "wait 1", "ui", "click okButton", "wait 1", "click dayPanel(Clone)#6", "wait 1", "ui");
            AllStepsReached(output);
            // The calendar's texts show "5" and no "6" at 5 stars, while day 6 lacks a star.
            Assert.Contains("text=\"5\"", After(output, "wait 2"));
            Assert.DoesNotContain("text=\"6\"", After(output, "wait 2"));
            // With the panel numbering shown above, #5 is day 6, refused for stars, and #6 is day
            // 7, refused because day 6's goal is unmet.
            Assert.Contains("You have 5 stars. You need 6 stars to play this day.", After(output, "click dayPanel(Clone)#5"));
            Assert.Contains("Reach the goal of the previous day first.", After(output, "click dayPanel(Clone)#6"));

            // Six stars open day 6 but not day 7, since day 6's goal is still unmet.
            Prepared(data, p => p.SetInt("_starAmount", 6));
            output = HostRun.Run(data, "click playButton", "wait 2", "ui");
            Assert.Contains("text=\"6\"", output);
            Assert.DoesNotContain("text=\"7\"", output);

            Prepared(data, p =>
            {
                // With no stars at all, the stage's waiver still opens day 6.
                p.SetInt("_starAmount", 0);
                p.SetStageStarPrerequisiteWaived(Penny);
            });
            Assert.Contains("text=\"6\"", HostRun.Run(data, "click playButton", "wait 2", "ui"));
        }
    }
}
