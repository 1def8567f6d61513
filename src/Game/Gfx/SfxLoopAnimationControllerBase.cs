/*
 * Base for looping sounds. Setup finds the nearest EntertainmentLogic on this object or its
 * parents and clears its CanPlaySoundFx. Update then polls that flag each frame and starts the
 * looped SfxId sound once the flag turns true.
 */
using Game.LocationItems;
using Sounds;
using UnityEngine;

namespace Game.Gfx
{
    public abstract class SfxLoopAnimationControllerBase : AnimationControllerBase
    {
        #region Member
        private EntertainmentLogic entertainmentLogic;
        private bool soundStarted = false;
        #endregion

        #region Construction and destruction
        protected SfxLoopAnimationControllerBase()
        {
        }
        #endregion

        #region Private member
        protected override void Setup()
        {
            this.entertainmentLogic = GetComponentInParent<EntertainmentLogic>();
            this.entertainmentLogic.CanPlaySoundFx = false;
        }

        private void Update()
        {
            if (!this.soundStarted && this.entertainmentLogic != null && this.entertainmentLogic.CanPlaySoundFx == true)
            {
                this.soundStarted = true;
                SoundManager.Instance.PlayFx(this.SfxId, true);
            }
        }

        private void OnDestroy()
        {
            // Stops SfxId whether or not it ever started.
            SoundManager.Instance.StopFx(this.SfxId);
            this.entertainmentLogic = null;
        }
        #endregion
        #region overrides AnimationControllerBase
        public override void Pause()
        {
            base.Pause();
            // Sound is paused or resumed only after it has started, so pausing before the flag
            // allows sound doesn't start it early.
            if (this.soundStarted)
            {
                SoundManager.Instance.PauseFx(this.SfxId);
            }
        }

        public override void Unpause()
        {
            base.Unpause();
            if (this.soundStarted)
            {
                SoundManager.Instance.PlayFx(this.SfxId, true);
            }
        }
        #endregion
        /// <summary>
        /// Subclasses set this in their Setup override.
        /// </summary>
        protected string SfxId {set; get;}
    }
}
