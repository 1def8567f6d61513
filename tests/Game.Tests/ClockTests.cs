using Game.LocationItems;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ClockTests
    {
        [Fact]
        public void ClockEventsFireOnARealChangeOnly()
        {
            var clock = new GameObject("Clock").AddComponent<ClockLogic>();
            int paused = 0, unpaused = 0, extraTime = 0;
            clock.Paused += (s, e) => paused++;
            clock.Unpaused += (s, e) => unpaused++;
            clock.HasExtraTimeChanged += (s, e) => extraTime++;

            clock.Unpause();
            clock.Pause();
            clock.Pause();
            clock.Unpause();
            clock.HasExtraTime = false;
            clock.HasExtraTime = true;
            clock.HasExtraTime = true;

            Assert.Equal(new[] { 1, 1, 1 }, new[] { paused, unpaused, extraTime });
            Assert.True(clock.HasExtraTime);
        }
    }
}
