/*
 * Lets a pressed place view return its logic, with a press priority.
 */
namespace Game.LocationItems
{
    public interface ILocationPlaceView
    {
        ILocationPlaceLogic GetPressedLogic();

        int PressPriority { get; }
    }
}
