/*
 * Makes a LocationPlaceLogic pressable through a box collider sized from its config. Both members
 * are virtual, so subclasses such as EntranceView can change the press behaviour or priority.
 */
using UnityEngine;

namespace Game.LocationItems
{
    public class LocationPlaceView : MonoBehaviour, ILocationPlaceView
    {
        private LocationPlaceLogic logic;
        private BoxCollider viewCollider;
        
        public LocationPlaceView()
        {
            
        }
        
        public void Setup()
        {
            logic = GetComponent<LocationPlaceLogic>();
            viewCollider = base.gameObject.AddComponent<BoxCollider>();
            // The logic's Setup must already have run, or Config is null here.
            viewCollider.size = logic.Config.ColliderSize;
        }
        
        public virtual ILocationPlaceLogic GetPressedLogic()
        {
            // This returns the logic while the collider reports a press, and null otherwise.
            return Utils.InputUtil.IsPressed(viewCollider) ? logic : null;
        }
        
        public virtual int PressPriority
        {
            get
            {
                return 0;
            }
        }
    }
}
