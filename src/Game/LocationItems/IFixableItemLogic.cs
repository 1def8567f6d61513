/*
 * Contract for an item being fixed, with start, stop and progress events, settable progress and
 * fixed state.
 */
using System;

namespace Game.LocationItems
{
    public interface IFixableItemLogic
    {
        event EventHandler FixingStarted;

        event EventHandler FixingStopped;

        event EventHandler FixingProgressChanged;

        float FixingProgress { get; set; }

        bool IsFixed { get; }
    }
}
