using System;
using Assets;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void AFreshStartReachesTheWorldMapAndSavesANewProfile()
        {
            string data = HostRun.NewDataFolder();
            string output = HostRun.Run(data, "ui");

            Assert.Contains("No local user profile found, creating new one", output);
            Assert.Contains("playButton (UIButton)", output);
            Assert.DoesNotContain("Exception", output);
            // A new profile starts at Penny's stage.
            Assert.Equal("Configs/GameStages/penny_days", HostRun.Profile(data).StageId);
        }

        [Fact]
        public void TheChosenDinerIsSavedAndTheNextStartOpensAtIt()
        {
            string data = HostRun.NewDataFolder();
            // One arrow click is enough for the chosen stage to be saved.
            HostRun.Run(data, "click navArrowRight", "wait 2");
            Assert.Equal("Configs/GameStages/bruno_days", HostRun.Profile(data).StageId);

            // The second start loads the saved profile and opens at Bruno's diner.
            string output = HostRun.Run(data, "tap brunos_diner", "wait 1", "ui");
            Assert.Contains("Loaded local profile", output);
            Assert.Contains("Bruno's diner opens when", output);
        }

        // ---- The asset cache that every scene loads its bundles through ----

        private static AssetCache LoadedCache(params string[] ids)
        {
            // Loads are only queued here. Nothing is ready until frames are stepped and Update is
            // called.
            Player.Reset();
            HostRun.Configure(HostRun.NewDataFolder());
            var cache = AssetCache.NewInstance();
            foreach (string id in ids)
            {
                cache.LoadAsset(id);
            }
            return cache;
        }

        [Fact]
        public void ABundleThatFailsToLoadIsReportedOnceAndTheNextBundleStillLoads()
        {
            AssetCache cache = LoadedCache("Textures/Missing.unity3d", "Textures/CharacterExtra/Faces.unity3d");
            int failures = 0;
            // Over ten frames, a failed bundle surfaces as an ArgumentException from Update.
            // Exactly one is expected, and the other bundle still becomes ready.
            for (int frame = 0; frame < 10; frame++)
            {
                Player.Step(1f / 30f);
                try { cache.Update(); }
                catch (ArgumentException) { failures++; }
            }
            Assert.Equal(1, failures);
            Assert.True(cache.IsAssetReady("Textures/CharacterExtra/Faces.unity3d"));
        }

        [Fact]
        public void RemovingAnAssetOfAManifestBundleDropsEveryAssetOfThatBundle()
        {
            // The part after '#' names one asset inside the bundle. Loading it also makes
            // dots_base, from the same bundle, available.
            AssetCache cache = LoadedCache("Textures/Wallpapers/Wallpapers.unity3d#stripes_base");
            for (int frame = 0; frame < 4; frame++)
            {
                Player.Step(1f / 30f);
                cache.Update();
            }
            Assert.NotNull(cache.GetTexture("Textures/Wallpapers/Wallpapers.unity3d#dots_base"));

            // Removing one asset drops its sibling too, since both come from the same bundle.
            cache.RemoveAsset("Textures/Wallpapers/Wallpapers.unity3d#stripes_base");
            Assert.Null(cache.GetTexture("Textures/Wallpapers/Wallpapers.unity3d#stripes_base"));
            Assert.Null(cache.GetTexture("Textures/Wallpapers/Wallpapers.unity3d#dots_base"));
        }
    }
}
