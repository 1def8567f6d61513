/*
 * Bit flags for character traits; combine with OR, and None means no trait.
 */
using System;
namespace Configs
{
    [Flags]
    public enum CharacterFeature
    {
        None = 0,

        Male = 1,

        Female = 2,

        Party = 4
    }
}
