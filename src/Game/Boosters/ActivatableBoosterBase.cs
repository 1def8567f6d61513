/*
 * Runs a booster that the player switches on once and that then counts down a fixed number of
 * seconds. Activate starts the countdown and the particle from CreateStarFallParticle. Update
 * ticks the countdown each frame and refreshes Label. When the timer reaches zero it plays the
 * used-up sound, calls OnDeactivated and raises Deactivated. Subclasses put their effect in
 * OnActivated and OnDeactivated, calling the base versions so the particle is started and stopped.
 */
using System;
using Gfx;
using UnityEngine;

namespace Game.Boosters {

    public abstract class ActivatableBoosterBase : BoosterBase {

        private readonly float duration;

        private float timeLeft;

        private ParticleSystem particle;

        public ActivatableBoosterBase(float duration, Configs.BoosterConfig config, Core.LocationLogic locationLogic) : base(config, locationLogic) {
            this.duration = timeLeft = duration;
            Label = string.Empty;
            IsActivated = false;
            IsActive = false;
        }

        public event EventHandler Activated;

        public event EventHandler Deactivated;

        /// <summary>
        /// Works only once per instance: IsActivated is never reset, so later calls do nothing,
        /// even after the countdown has ended.
        /// </summary>
        public void Activate() {
            if(!IsActivated) {
                IsActive = true;
                IsActivated = true;
                Label = duration.ToString();
                OnActivated();
                Activated.Invoke(this, EventArgs.Empty);
            }
        }

        public override void Update() {
            if(IsActive) {
                timeLeft = Mathf.Max(0.0f, timeLeft - Time.deltaTime);
                // Shows whole seconds rounded down, e.g. 44.7 seconds left gives "44".
                Label = Mathf.FloorToInt(timeLeft).ToString();
                base.Update();
                if(timeLeft == 0.0f) {
                    IsActive = false;
                    Sounds.SoundManager.Instance.PlayFx("SoundFx/booster_used_up", false);
                    OnDeactivated();
                    Deactivated.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Does not end the booster at once; zeroing the timer lets the next Update run the normal
        /// end sequence with its sound and events.
        /// </summary>
        public override void Deactivate() {
            if(IsActivated && IsActive) {
                timeLeft = 0.0f;
            }
        }

        public string Label { get; protected set; }

        public bool IsActive { get; private set; }

        public bool IsActivated { get; private set; }

        protected virtual void OnActivated() {
            particle = GfxManager.Instance.CreateStarFallParticle(App.AppQualityOptions.XSmallStarFallParticleEmissionRate);
        }

        protected virtual void OnDeactivated() {
            GfxManager.Instance.StopParticleEmission(particle);
        }
    }
}
