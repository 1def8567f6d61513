/*
 * Checks InterstitialManager's offer checks against a fresh played profile whose creating version
 * is set by hand. The checks are called in sequence on the same profile, so a true followed by a
 * false shows that a check records it has been offered.
 */
using Interstitials;
using Saves;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The offer rules of InterstitialManager on a played profile, from a fresh save.
    /// </summary>
    public class InterstitialTests
    {
        private static UserProfile PlayedProfile(string createdInVersion)
        {
            // Three new empty folders are passed, so every call starts from its own save.
            Player.Configure(HostRun.NewDataFolder(), HostRun.NewDataFolder(), HostRun.NewDataFolder(), 1024, 768);
            SaveManager.Instance.LoadLocalUserProfile();
            UserProfile profile = UserProfile.Current;
            profile.SetGamePlayed();
            profile.SetString("_createdInBundleVersion", createdInVersion);
            return profile;
        }

        [Fact]
        public void TheDailyItemAndDailyBoosterEndedIn2016()
        {
            PlayedProfile("1.4.0");
            Assert.False(InterstitialManager.Instance.CheckDailyItem());
            Assert.False(InterstitialManager.Instance.CheckDailyBooster());
        }

        [Fact]
        public void TheAppUpdateRewardComesOncePerVersionAndNotInTheVersionThatMadeTheProfile()
        {
            PlayedProfile("1.4.0");
            Assert.False(InterstitialManager.Instance.CheckAppUpdateReward());

            // A profile made in 1.3.0 gets the reward once; repeating the check on the same
            // profile returns false.
            PlayedProfile("1.3.0");
            Assert.True(InterstitialManager.Instance.CheckAppUpdateReward());
            Assert.False(InterstitialManager.Instance.CheckAppUpdateReward());
        }

        [Fact]
        public void TheRewardedVideoWaitsOutItsCooldownAndRateUsComesEverySecondTime()
        {
            PlayedProfile("1.4.0");
            Assert.True(InterstitialManager.Instance.CheckRewardedVideo());
            Assert.False(InterstitialManager.Instance.CheckRewardedVideo());

            // Array elements are evaluated left to right, so the four calls run in order and
            // alternate false, true, false, true.
            Assert.Equal(new[] { false, true, false, true },
                new[] { InterstitialManager.Instance.CheckRateApp(), InterstitialManager.Instance.CheckRateApp(),
                        InterstitialManager.Instance.CheckRateApp(), InterstitialManager.Instance.CheckRateApp() });
            // After SetAppRated, CheckRateApp returns false.
            InterstitialManager.Instance.SetAppRated();
            Assert.False(InterstitialManager.Instance.CheckRateApp());
        }
    }
}
