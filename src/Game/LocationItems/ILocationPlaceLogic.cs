/*
 * Contract for a place characters visit: a queue mark position, target positions and directions
 * for each character, and arrival and leaving callbacks.
 */
using UnityEngine;
using Characters;

namespace Game.LocationItems
{
    public interface ILocationPlaceLogic
    {
        Vector3 QueueMarkPosition { get; }
        
        void GetTargets(CharacterLogic characterLogic, out Vector3[] positions, out Vector3[] directions);

        void OnArrived(CharacterLogic characterLogic);

        void OnLeft(CharacterLogic characterLogic);
    }
}
