/*
 * Plays the one-ball sea lion sound on a loop by setting SfxId in Setup; the base times its start,
 * pause and stop.
 */
using UnityEngine;

namespace Game.Gfx
{
    public class SeaLionTwoAnimationController : SfxLoopAnimationControllerBase
    {
        #region Construction and destruction
        public SeaLionTwoAnimationController()
        {
        }
        #endregion
        #region Private member
        protected override void Setup()
        {
            this.SfxId = "SoundFx/sea_lion_1ball";
            
            base.Setup ();
        }
        #endregion
    }
}
