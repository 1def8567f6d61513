/*
 * Timed booster that, for 45 seconds, sets the location's ForceCustomerBestMood flag and runs the
 * table layout's happy-customer effect. On activation it also starts a confetti particle at a
 * higher emission rate than the base particle. Its own Update stops the confetti after 3 seconds
 * while the base countdown keeps running.
 */
using Configs;
using Game.Core;
using Gfx;
using Sounds;
using UnityEngine;

namespace Game.Boosters {
    public class Cheers : ActivatableBoosterBase {

        private const float Duration = 45.0f;

        private const float ParticleDuration = 3.0f;

        /// <summary>
        /// Set only in OnActivated, so the confetti timer stays idle until the booster is switched
        /// on.
        /// </summary>
        private bool isExtraParticleActive;

        private float extraParticleActiveTime;

        private ParticleSystem extraParticle;

        public Cheers(BoosterConfig config, LocationLogic locationLogic) : base(Duration, config, locationLogic) { }

        protected override void OnActivated() {
            base.OnActivated();
            isExtraParticleActive = true;
            extraParticle = GfxManager.Instance.CreateConfetti(App.AppQualityOptions.XLargeStarFallParticleEmissionRate);
            SoundManager.Instance.PlayFx("SoundFx/happy_booster", false);
            LocationLogic.ForceCustomerBestMood = true;
            LocationLogic.GetComponent<LocationView>().TableLayout.StartHappyCustomerFx();
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
            LocationLogic.ForceCustomerBestMood = false;
            LocationLogic.GetComponent<LocationView>().TableLayout.StopHappyCustomerFx();
        }

        public override void Update() {
            // The countdown runs first; the confetti check below runs on its own timer, whether or
            // not the booster has just ended.
            base.Update();
            if(isExtraParticleActive) {
                extraParticleActiveTime += Time.deltaTime;
                if(extraParticleActiveTime >= ParticleDuration) {
                    isExtraParticleActive = false;
                    GfxManager.Instance.StopParticleEmission(extraParticle);
                }
            }
        }
    }
}
