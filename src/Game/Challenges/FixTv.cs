/*
 * Turns a configured total repair time into a "fix every TV" challenge. At construction every
 * TV-featured entertainment item is reset to zero fixing progress and shown broken, and a
 * config-change handler keeps that true for items that become or stop being TVs. Start collects
 * the TVs, subscribes to their fixing start/stop events and splits the total time evenly between
 * them. While a TV is being fixed, Update advances that TV's progress by frame time and sets
 * challenge Progress to the average over all TVs, replaying a looping fixing sound. The stop
 * handler plays the repaired animation and effects once the TV reports it is fixed.
 */
namespace Game.Challenges {

    using System;
    using System.Collections.Generic;

    using Configs;
    using Game.Core;
    using Game.LocationItems;
    using Gfx;
    using Sounds;
    using GfxManager = global::Gfx.GfxManager;

    public class FixTv : ChallengeBase {

        /// <summary>
        /// Seconds between replays of the fixing sound while a TV is being worked on.
        /// </summary>
        private const float SoundFxDuration = 1.2f;

        /// <summary>
        /// Filled only in Start, so items that become TVs later are not counted in Progress.
        /// </summary>
        private readonly IList<EntertainmentLogic> tvs = new List<EntertainmentLogic>();

        /// <summary>
        /// Holds the configured total until Start divides it by the TV count, after which it is the
        /// seconds needed per TV.
        /// </summary>
        private float fixingDuration;
        /// <summary>
        /// The TV currently being fixed; null when nobody is fixing, which makes Update do nothing.
        /// </summary>
        private EntertainmentLogic currentTv;

        /// <summary>
        /// Negative until the first fixing start, so Update skips the sound replay timer before
        /// then.
        /// </summary>
        private float soundFxTime = -1.0f;

        public FixTv(ChallengeConfig config, LocationLogic locationLogic)
            : base(config, locationLogic) {

            var args = config.Args;
            // Args must hold the total fixing duration as a float in slot 0.
            if (args.Count < 1 || !(args[0] is float)) {
                throw new ArgumentException("Invalid args");
            }
            this.fixingDuration = (float)args[0];

            for (int i = 0; i < LocationLogic.Entertainments.Count; ++i) {
                EntertainmentLogic entertainmentLogic = LocationLogic.Entertainments[i];
                // Every entertainment item is subscribed, not just TVs, so the handler can also
                // react when an item's config changes away from TV.
                entertainmentLogic.LateConfigChanged += this.OnEntertainmentLogicLateConfigChanged;
                EntertainmentLogic tvLogic = this.GetMatchingLogic(LocationLogic.Entertainments[i]);
                if (tvLogic != null) {
                    tvLogic.FixingProgress = 0.0f;
                    tvLogic.GetComponentInChildren<TvAnimationControllerBase>().PlayBrokenAnimation();
                }
            }
        }

        /// <summary>
        /// Returns the object as an EntertainmentLogic only if it has a config whose feature flags
        /// include Tv; otherwise null.
        /// </summary>
        private EntertainmentLogic GetMatchingLogic(object obj) {
            EntertainmentLogic entertainmentLogic = obj as EntertainmentLogic;
            return (entertainmentLogic != null
                    && entertainmentLogic.Config != null
                    && (entertainmentLogic.Config.Feature & ItemFeature.Tv) == ItemFeature.Tv)
                   ? entertainmentLogic
                   : null;
        }

        /// <summary>
        /// A TV goes back to zero progress and the broken animation; a non-TV item is marked fully
        /// fixed.
        /// </summary>
        private void OnEntertainmentLogicLateConfigChanged(object sender, EventArgs args) {
            EntertainmentLogic entertainmentLogic = this.GetMatchingLogic(sender);
            if (entertainmentLogic != null) {
                entertainmentLogic.FixingProgress = 0.0f;
                entertainmentLogic.GetComponentInChildren<TvAnimationControllerBase>().PlayBrokenAnimation();
            }
            else {
                (sender as EntertainmentLogic).FixingProgress = 1.0f;
            }
        }

        public override void Start() {
            for (int i = 0; i < LocationLogic.Entertainments.Count; ++i) {
                EntertainmentLogic entertainmentLogic = this.GetMatchingLogic(LocationLogic.Entertainments[i]);
                if (entertainmentLogic != null) {
                    this.tvs.Add(entertainmentLogic);
                    entertainmentLogic.FixingStarted += this.OnFixingStarted;
                    entertainmentLogic.FixingStopped += this.OnFixingStopped;
                }
            }
            // Example: a configured 6 seconds with 3 TVs gives 2 seconds per TV.
            this.fixingDuration /= this.tvs.Count;
        }

        private void OnFixingStarted(object sender, EventArgs args) {
            this.currentTv = sender as EntertainmentLogic;
            // Restarts the replay countdown so the loop sound repeats every SoundFxDuration
            // seconds for this fix.
            this.soundFxTime = SoundFxDuration;
            SoundManager.Instance.PlayFx("SoundFx/fixing_animation_loop", false);
            GfxManager.Instance.CreateDustCloud(this.currentTv.transform, this.currentTv.transform.position);
        }

        private void OnFixingStopped(object sender, EventArgs args) {
            if (this.currentTv != null) {
                // The repaired animation and star burst appear only when the TV reports it is
                // fixed; the dust cloud is removed either way.
                if (this.currentTv.IsFixed) {
                    this.currentTv.GetComponentInChildren<TvAnimationControllerBase>().PlayDefaultAnimation();
                    GfxManager.Instance.CreateStarBurstParticle(
                        this.currentTv.transform.position,
                        App.AppQualityOptions.SmallStarBurstParticleCount);
                }
                GfxManager.Instance.RemoveDustCloud(this.currentTv.transform);
            }
            this.currentTv = null;
            SoundManager.Instance.StopFx("SoundFx/fixing_animation_loop");
        }

        public override void Update() {
            if (this.IsCompleted || this.currentTv == null) {
                return;
            }

            // With 2 seconds per TV, a 0.5 second frame adds 0.25 to this TV's progress.
            this.currentTv.FixingProgress += UnityEngine.Time.deltaTime / this.fixingDuration;

            float newProgress = 0.0f;
            for (int i = 0; i < this.tvs.Count; ++i) {
                newProgress += this.tvs[i].FixingProgress;
            }
            // Averaging means one fully fixed TV out of 3 gives Progress 1/3.
            this.Progress = newProgress / this.tvs.Count;

            // The countdown runs only while a TV is being fixed, since Update returns early
            // otherwise.
            if (this.soundFxTime > 0.0f) {
                this.soundFxTime -= UnityEngine.Time.deltaTime;
                if (this.soundFxTime <= 0.0f) {
                    this.soundFxTime = SoundFxDuration;
                    SoundManager.Instance.PlayFx("SoundFx/fixing_animation_loop", false);
                }
            }
        }
    }
}
