/*
 * Plays the three-ball sea lion sound on a loop by setting SfxId in Setup; the base times its
 * start, pause and stop.
 */
using UnityEngine;

namespace Game.Gfx
{
    public class SeaLionOneAnimationController : SfxLoopAnimationControllerBase
    {
        #region Construction and destruction
        public SeaLionOneAnimationController()
        {
        }
        #endregion
        #region Private member
        protected override void Setup()
        {
            this.SfxId = "SoundFx/sea_lion_3balls";
            
            base.Setup ();
        }
        #endregion
    }
}
