using System;
using Game.Core;

namespace Game.LocationItems
{
    /// <summary>
    /// The clock's pause state and whether the day has extra time. The time itself is kept by
    /// LocationLogic.TimeProgress.
    /// </summary>
    public class ClockLogic : UpgradableItemLogic, IPausable
    {
        private bool hasExtraTime;

        public event EventHandler Paused;
        public event EventHandler Unpaused;
        public event EventHandler HasExtraTimeChanged;

        public void Pause()
        {
            // Paused and Unpaused fire only on an actual state change.
            if (!IsPaused)
            {
                IsPaused = true;
                if (Paused != null)
                    Paused(this, EventArgs.Empty);
            }
        }

        public void Unpause()
        {
            if (IsPaused)
            {
                IsPaused = false;
                if (Unpaused != null)
                    Unpaused(this, EventArgs.Empty);
            }
        }

        public bool IsPaused { get; private set; }

        public bool HasExtraTime
        {
            get { return hasExtraTime; }
            set
            {
                if (hasExtraTime != value)
                {
                    hasExtraTime = value;
                    if (HasExtraTimeChanged != null)
                        HasExtraTimeChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
