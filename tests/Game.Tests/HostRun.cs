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
    }
}
