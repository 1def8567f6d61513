/*
 * Runs a challenge in which fixable items are created from the config and worked on one at a time;
 * progress is the average of their fixing progress. The constructor creates the items and hooks
 * their events. FixingStarted and FixingStopped set and clear the current item and start or stop
 * the sound. Update adds time to the current item only.
 */
using System;
using System.Collections.Generic;
using Configs;
using Game.Core;
using Sounds;
using UnityEngine;

namespace Game.Challenges {

    public abstract class FixLocationItemBase : ChallengeBase {

        private readonly IList<LocationItems.IFixableItemLogic> items;

        private readonly float fixingDuration;

        private string soundFxId;

        private float soundFxDuration;

        private LocationItems.IFixableItemLogic currentItem;

        private float soundFxTime = -1.0f;

        public FixLocationItemBase(ChallengeConfig config, LocationLogic locationLogic, string soundFxId, float soundFxDuration) : base(config, locationLogic) {
            this.soundFxId = soundFxId;
            this.soundFxDuration = soundFxDuration;
            var args = config.Args;
            // Args: a float fixing time per item, a string passed to CreateFixableItems, then at
            // least one position, each of which must be a Vector3.
            if(args.Count < 3 || !(args[0] is float) || !(args[1] is string)) {
                throw new ArgumentException("Invalid args");
            }
            // Unlike the entertainment variant, this time is not divided, so each item takes this
            // many seconds, e.g. 3 items at 4 seconds need 12 seconds in all.
            fixingDuration = (float)args[0];
            var positions = new List<Vector3>(args.Count - 2);
            for(var i = 2; i < args.Count; i++) {
                positions.Add((Vector3)args[i]);
            }
            items = LocationLogic.GetComponent<LocationSetup>().CreateFixableItems((string)args[1], positions);
            for(var i = 0; i < items.Count; i++) {
                var item = items[i];
                item.FixingStarted += OnFixingStarted;
                item.FixingStopped += OnFixingStopped;
            }
        }

        private void OnFixingStarted(object sender, EventArgs args) {
            currentItem = sender as LocationItems.IFixableItemLogic;
            soundFxTime = soundFxDuration;
            SoundManager.Instance.PlayFx(soundFxId, false);
        }

        private void OnFixingStopped(object sender, EventArgs args) {
            currentItem = null;
            SoundManager.Instance.StopFx(soundFxId);
        }

        public override void Update() {
            if(IsCompleted || currentItem == null) {
                return;
            }
            currentItem.FixingProgress += Time.deltaTime / fixingDuration;
            float fixingProgress = 0.0f;
            for(var i = 0; i < items.Count; i++) {
                fixingProgress += items[i].FixingProgress;
            }
            Progress = fixingProgress / items.Count;
            // Restarts the non-looping sound every soundFxDuration seconds while an item is
            // current.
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
