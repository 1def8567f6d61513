/*
 * A location place used as the entrance, with no behaviour beyond LocationPlaceLogic.
 */
using UnityEngine;
using Configs;

namespace Game.LocationItems
{
    public class EntranceLogic : LocationPlaceLogic
    {
        public EntranceLogic()
        {
            
        }
    }
}
