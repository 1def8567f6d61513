/*
 * Contract for objects that can be paused and later resumed.
 */
namespace Game.Core
{
    public interface IPausable
    {
        void Pause();

        void Unpause();
    }
}
