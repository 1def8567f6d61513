/*
 * Runs a challenge in which tables from GetRandomFreeTables get fixing assets and must be fixed.
 * Progress is the mean of the tables' fixing progress. FixingStarted and FixingStopped set and
 * clear the table being worked on and start or stop the cleaning sound. Update advances only that
 * table.
 */
using System;
using System.Collections.Generic;
using Configs;
using Game.Core;
using Gfx;
using Sounds;
using UnityEngine;

namespace Game.Challenges {

    public class FixTable : ChallengeBase {

        private const float SoundFxDuration = 1.7f;

        private readonly IList<LocationItems.TableLogic> tables;

        private readonly float fixingDuration;

        private LocationItems.IFixableItemLogic currentTable;

        private readonly IList<string> fixingAssetIds = new List<string>(2);

        private float soundFxTime = -1.0f;

        public FixTable(ChallengeConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            var args = config.Args;
            // Args: a float fixing time per table, an int number of tables, then one or more asset
            // ids, each of which must be a string.
            if(args.Count < 3 || !(args[0] is float) || !(args[1] is int)) {
                throw new ArgumentException("Invalid args");
            }
            fixingDuration = (float)args[0];
            for(var i = 2; i < args.Count; i++) {
                fixingAssetIds.Add((string)args[i]);
            }
            // Progress is averaged over the tables actually returned here.
            tables = locationLogic.TableLayout.GetRandomFreeTables((int)args[1]);
            for(var i = 0; i < tables.Count; i++) {
                var table = tables[i];
                table.GetComponent<LocationItems.TableView>().CreateFixingAssets(fixingAssetIds);
                // Starts each chosen table at zero, so earlier progress on it does not count.
                table.FixingProgress = 0.0f;
                table.FixingStarted += OnFixingStarted;
                table.FixingStopped += OnFixingStopped;
            }
        }

        private void OnFixingStarted(object sender, EventArgs args) {
            currentTable = sender as LocationItems.IFixableItemLogic;
            soundFxTime = SoundFxDuration;
            SoundManager.Instance.PlayFx("SoundFx/cleaning_animation_loop", false);
        }

        private void OnFixingStopped(object sender, EventArgs args) {
            currentTable = null;
            SoundManager.Instance.StopFx("SoundFx/cleaning_animation_loop");
        }

        public override void Update() {
            if(IsCompleted || currentTable == null) {
                return;
            }
            currentTable.FixingProgress += Time.deltaTime / fixingDuration;
            float fixingProgress = 0.0f;
            for(var i = 0; i < tables.Count; i++) {
                fixingProgress += tables[i].FixingProgress;
            }
            Progress = fixingProgress / tables.Count;
            // Replays the non-looping cleaning sound every 1.7 seconds while a table is current.
            if(soundFxTime > 0.0f) {
                soundFxTime -= Time.deltaTime;
                if(soundFxTime <= 0.0f) {
                    soundFxTime = SoundFxDuration;
                    SoundManager.Instance.PlayFx("SoundFx/cleaning_animation_loop", false);
                }
            }
        }
    }
}
