/*
 * Runs a challenge in which the player works on every entertainment item whose feature flags
 * match; progress is the average of their fixing progress. Start collects the matching items and
 * hooks their fixing events. FixingStarted makes an item current, starts the sound and creates a
 * dust cloud. Update adds fixing time to the current item only. FixingStopped clears the current
 * item, removes the dust cloud and adds a star burst if the item ended fixed.
 */
using System;
using System.Collections.Generic;
using Configs;
using Game.Core;
using Gfx;
using Game.LocationItems;
using Sounds;
using UnityEngine;

namespace Game.Challenges {

    public abstract class FixEntertainmentItemBase : ChallengeBase {

        private readonly IList<EntertainmentLogic> items = new List<EntertainmentLogic>();

        private ItemFeature matchingItemFeature;

        private float fixingDuration;

        private EntertainmentLogic currentItem;

        private string soundFxId;

        private float soundFxDuration;

        /// <summary>
        /// Negative until the first FixingStarted, so no replay happens before work begins.
        /// </summary>
        private float soundFxTime = -1.0f;

        public FixEntertainmentItemBase(ChallengeConfig config, LocationLogic locationLogic, ItemFeature matchingItemFeature, string soundFxId, float soundFxDuration) : base(config, locationLogic) {
            this.matchingItemFeature = matchingItemFeature;
            this.soundFxId = soundFxId;
            this.soundFxDuration = soundFxDuration;
            var args = config.Args;
            // The first arg must be a float: the total fixing time shared by all matching items.
            if(args.Count < 1 || !(args[0] is float)) {
                throw new ArgumentException("Invalid args");
            }
            fixingDuration = (float)args[0];
            for(var i = 0; i < LocationLogic.Entertainments.Count; i++) {
                var item = LocationLogic.Entertainments[i];
                item.LateConfigChanged += OnEntertainmentLogicLateConfigChanged;
            }
        }

        private EntertainmentLogic getMatchingLogic(object obj) {
            var logic = obj as EntertainmentLogic;
            // An item matches only if its flags contain every bit of matchingItemFeature; items
            // without a config never match.
            return logic != null && logic.Config != null && (logic.Config.Feature & matchingItemFeature) == matchingItemFeature ? logic : null;
        }

        private void OnEntertainmentLogicLateConfigChanged(object sender, EventArgs args) {
        }

        public override void Start() {
            for(var i = 0; i < LocationLogic.Entertainments.Count; i++) {
                var logic = getMatchingLogic(LocationLogic.Entertainments[i]);
                if(logic != null) {
                    items.Add(logic);
                    logic.FixingProgress = 0.0f;
                    logic.FixingStarted += OnFixingStarted;
                    logic.FixingStopped += OnFixingStopped;
                }
            }
            // Turns the total into a per-item time, e.g. 6 seconds over 3 items gives 2 seconds
            // each.
            fixingDuration /= items.Count;
        }

        private void OnFixingStarted(object sender, EventArgs args) {
            currentItem = sender as EntertainmentLogic;
            soundFxTime = soundFxDuration;
            SoundManager.Instance.PlayFx(soundFxId, false);
            GfxManager.Instance.CreateDustCloud(currentItem.transform, currentItem.transform.position);
        }

        private void OnFixingStopped(object sender, EventArgs args) {
            if(currentItem != null) {
                if(currentItem.IsFixed) {
                    GfxManager.Instance.CreateStarBurstParticle(currentItem.transform.position, App.AppQualityOptions.SmallStarBurstParticleCount);
                }
                GfxManager.Instance.RemoveDustCloud(currentItem.transform);
            }
            currentItem = null;
            SoundManager.Instance.StopFx(soundFxId);
        }

        public override void Update() {
            if(IsCompleted || currentItem == null) {
                return;
            }
            // Only the item being worked on gains progress; with 2 seconds per item, each frame
            // adds deltaTime / 2.
            currentItem.FixingProgress += Time.deltaTime / fixingDuration;
            float fixingProgress = 0.0f;
            for(var i = 0; i < items.Count; i++) {
                fixingProgress += items[i].FixingProgress;
            }
            Progress = fixingProgress / items.Count;
            // PlayFx is called non-looping, so it is restarted every soundFxDuration seconds for
            // as long as an item is current.
            if(soundFxTime > 0.0f) {
                soundFxTime -= Time.deltaTime;
                if(soundFxTime <= 0.0f) {
                    soundFxTime = soundFxDuration;
                    SoundManager.Instance.PlayFx(soundFxId, false);
                }
            }
        }
    }
}
