/*
 * Bit flags for location item traits; several can be set together.
 */
using System;
namespace Configs
{
    [Flags]
    public enum ItemFeature
    {
        None = 0,

        Tv = 1,

        FishBowl = 2,

        FirePlace = 4,

        BookShelf = 8
    }
}
