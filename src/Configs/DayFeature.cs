/*
 * Bit flags marking day conditions; values can combine, and None is zero.
 */
using System;

namespace Configs
{
    [Flags]
    public enum DayFeature
    {
        None = 0,

        Stormy = 1,

        Party = 2
    }
}
