/*
 * Orders press priorities from lowest to highest, with underlying values zero to four.
 */
namespace Game.LocationItems
{
    public enum PressPriority
    {
        Lowest,

        BelowNormal,

        Normal,

        AboveNormal,

        Highest,
    }
}
