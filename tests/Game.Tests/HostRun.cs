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
