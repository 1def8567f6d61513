using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Runs the program as a user does: the host with a data folder and typed commands.
    /// </summary>
    public static class HostRun
    {
        public static string NewDataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "diner-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Run(string dataFolder, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + dataFolder + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, output + error.Result);
                return output + error.Result;
            }
        }

        /// <summary>The saved profile, read by the game's own loader.</summary>
        public static Saves.UserProfile Profile(string dataFolder)
        {
            return Saves.UserProfile.CreateFromBytes(File.ReadAllBytes(Path.Combine(dataFolder, "pdsave")));
        }

        public static string DayId(int day)
        {
            return "Configs/GameStages/Penny/day_" + day.ToString("000");
        }

        /// <summary>
        /// A new data folder with a profile made by the game's own profile API: its penguin picked and its first game
        /// behind it, with the starter pack and the rewarded video offers just shown (so neither pops up). The days before
        /// dayNumber are won with every star and their presents claimed; dayNumber 1 leaves the diner unplayed, so the
        /// world map's play button goes straight to day 1.
        /// </summary>
        public static string PreparedProfile(int dayNumber, Action<Saves.UserProfile> setup = null)
        {
            string folder = NewDataFolder();
            UnityEngine.StandIn.Player.Reset();
            ForgetGameSingletons();
            Configure(folder);
            Saves.SaveManager.Instance.LoadLocalUserProfile();
            Saves.UserProfile profile = Saves.UserProfile.Current;
            profile.SetBool("_isCharacterSelected", true);
            profile.SetGamePlayed();
            profile.SetString("promoteServicePackTimeStamp", DateTime.UtcNow.Ticks.ToString());
            profile.SetString("rewardVideoTimeStamp", DateTime.UtcNow.Ticks.ToString());
            if (dayNumber > 1)
            {
                profile.SetBool("_isStagePlayed@" + profile.StageId, true);
                for (int day = 1; day < dayNumber; day++)
                {
                    Configs.DayConfig config = Configs.ConfigFactory.Instance.GetConfig<Configs.DayConfig>(DayId(day));
                    profile.SetDayResult(DayId(day), config.Goal, config.ExpertGoal, config.ExpertGoal, true);
                    profile.SetChallengeRewardClaimed(DayId(day));
                }
                profile.DayId = DayId(dayNumber);
            }
            if (setup != null)
            {
                setup(profile);
            }
            return folder;
        }

        /// <summary>The engine stand-in, in this process, on the built resources and the given save folder.</summary>
        public static void Configure(string dataFolder)
        {
            UnityEngine.StandIn.Player.Configure(Path.Combine(AppContext.BaseDirectory, "Resources"), Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), dataFolder, 1024, 768);
        }

        /// <summary>Penny's intro and the first day's tutorial as already seen.</summary>
        public static void Seen(Saves.UserProfile profile)
        {
            profile.SetBool("pennyDinerIntroCutSceneShown", true);
            profile.SetTutorialShown(DayId(1));
        }

        /// <summary>
        /// As at a process start, the game's singletons that hold engine objects are made anew (their objects went with
        /// Player.Reset). The services stay: they are subscribed to the plugins' static events for the life of the process.
        /// </summary>
        public static void ForgetGameSingletons()
        {
            foreach (System.Type type in typeof(Saves.UserProfile).Assembly.GetTypes())
            {
                System.Reflection.FieldInfo field = type.GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                if (field != null && field.FieldType == type && !type.Name.EndsWith("Service")) field.SetValue(null, null);
            }
        }
    }
}
