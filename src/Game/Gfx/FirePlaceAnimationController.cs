/*
 * Plays the fire place sound on a loop by setting SfxId in Setup before the base Setup, which
 * times its start, pause and stop.
 */
using UnityEngine;

namespace Game.Gfx
{
    public class FirePlaceAnimationController : SfxLoopAnimationControllerBase
    {
        #region Construction and destruction
        public FirePlaceAnimationController()
        {
        }
        #endregion
        #region Private member
        protected override void Setup()
        {
            this.SfxId = "SoundFx/fire_place";
            
            base.Setup ();
        }
        #endregion
    }
}
