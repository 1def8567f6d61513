/*
 * Sets up a fixable item that starts unfixed at the waiter's standing spot. Progress and events
 * come from FixableItemLogicBase.
 */
using UnityEngine;
using Characters;
using Game.Characters;
using Gfx;

namespace Game.LocationItems
{
    public class FixableItemLogic : FixableItemLogicBase
    {
        public FixableItemLogic()
        {
        
        }
        
        public void Setup(Vector3 waiterPosition)
        {
            // Progress 0 means the item starts fully broken.
            this.Setup(waiterPosition, 0);
        }
    }
}
