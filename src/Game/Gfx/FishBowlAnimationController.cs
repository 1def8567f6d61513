/*
 * Plays the aquarium bubble sound on a loop by setting SfxId in Setup before the base Setup, which
 * times its start, pause and stop.
 */
using UnityEngine;

namespace Game.Gfx
{
    public class FishBowlAnimationController : SfxLoopAnimationControllerBase
    {
        #region Construction and destruction
        public FishBowlAnimationController()
        {
        }
        #endregion
        #region Private member
        protected override void Setup()
        {
            this.SfxId = "SoundFx/aquarium_bubbles_fb";
            
            base.Setup ();
        }
        #endregion
    }
}
