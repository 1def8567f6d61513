/*
 * The entrance's view. It differs from LocationPlaceView only by a higher press priority.
 */
using UnityEngine;

namespace Game.LocationItems
{
    public class EntranceView : LocationPlaceView
    {
        public EntranceView()
        {
            
        }
        
       public override int PressPriority
        {
            get
            {
                // 3 is higher than the base place's 0.
                return 3;
            }
        }
    }
}
