using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void AFreshStartReachesTheWorldMapAndSavesANewProfile()
        {
            // A new data folder holds no profile, so this run must create one.
            string data = HostRun.NewDataFolder();
            string output = HostRun.Run(data, "ui");

            Assert.Contains("No local user profile found, creating new one", output);
            Assert.Contains("playButton (UIButton)", output);
            Assert.DoesNotContain("Exception", output);
            Assert.Equal("Configs/GameStages/penny_days", HostRun.Profile(data).StageId);
        }

        [Fact]
        public void TheChosenDinerIsSavedAndTheNextStartOpensAtIt()
        {
            string data = HostRun.NewDataFolder();
            HostRun.Run(data, "click navArrowRight", "wait 2");
            Assert.Equal("Configs/GameStages/bruno_days", HostRun.Profile(data).StageId);

            // The same folder is reused, so this run loads the profile the first run saved.
            string output = HostRun.Run(data, "tap brunos_diner", "wait 1", "ui");
            Assert.Contains("Loaded local profile", output);
            Assert.Contains("Bruno's diner opens when", output);
        }
    }
}
