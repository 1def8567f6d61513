/*
 * Holds animation clip names as string constants for use in code.
 */
namespace Game.Characters
{
    public static class AnimationNames
    {
        public const string Walk = "walk";
    }
}
