/*
 * Runs a challenge in which a creeper appears at intervals, walks a path from the table layout,
 * and must be pressed a configured number of times. The constructor builds one creeper object that
 * is reused for every appearance. Start spreads the appearances evenly over the day. Update runs
 * only while the location is playing and drives a state machine. Inactive waits for the spawn
 * timer. Spawning and Hiding wait for scale tweens whose callbacks move the state on. Active walks
 * the creeper and checks for a press.
 */
using System;
using Assets;
using Configs;
using Game.Core;
using Gfx;
using Sounds;
using UnityEngine;

namespace Game.Challenges {
    public abstract class CatchCreeperBase : ChallengeBase {

        private enum CreeperState {
            Inactive,
            Spawning,
            Active,
            Hiding
        }

        private static readonly Vector3 ColliderSize = new Vector3(24.0f, 24.0f, 24.0f);

        private static readonly Vector3 ColliderCenter = new Vector3(0.0f, 12.0f, 0.0f);

        private readonly int amountToCatch;

        private float firstCreeperSpawnDelay;

        private float creeperSpawnDelay;

        /// <summary>
        /// Counts up in every state and is reset only on spawn, so each appearance is timed from
        /// the previous spawn, not from when the creeper hid.
        /// </summary>
        private float creeperSpawnTime;

        private int amountSpawned;

        private int amountCatched;

        private CreeperState creeperState;

        private GameObject creeper;

        private BoxCollider creeperCollider;

        protected CreeperView CreeperView { get; private set; }

        public CatchCreeperBase(string assetId, ChallengeConfig config, LocationLogic locationLogic) : base(config, locationLogic) {
            var args = config.Args;
            // The first arg must be an int: the number to catch, which is also how many creepers
            // are spawned.
            if(args.Count < 1 || !(args[0] is int)) {
                throw new ArgumentException("Invalid args");
            }
            amountToCatch = (int)args[0];
            creeper = AssetManager.Instance.GetGameObjectInstance(assetId);
            creeper.AddComponent<Seeker>();
            CreeperView = creeper.AddComponent<CreeperView>();
            creeperCollider = creeper.AddComponent<BoxCollider>();
            creeperCollider.size = ColliderSize;
            creeperCollider.center = ColliderCenter;
            creeper.SetActive(false);
            // Progress is still zero here, so the label starts as e.g. "x4".
            Label = MakeLabel(IsCompleted, amountCatched, amountToCatch);
        }

        public override void Start() {
            // Example: a 120-second day with 4 to catch spawns one every 30 seconds, the first
            // after 15.
            creeperSpawnDelay = LocationLogic.DayDuration / amountToCatch;
            firstCreeperSpawnDelay = creeperSpawnDelay / 2.0f;
        }

        public override void Update() {
            if(IsCompleted || LocationLogic.State != LocationLogic.GameState.Playing) {
                return;
            }
            creeperSpawnTime += Time.deltaTime;
            switch(creeperState) {
                case CreeperState.Inactive:
                    UpdateInactive();
                    break;
                case CreeperState.Active:
                    UpdateActive();
                    break;
            }
        }

        private void UpdateInactive() {
            // The first creeper appears after half the interval and later ones after a full
            // interval, up to amountToCatch in all, so a missed creeper is not replaced.
            if((amountSpawned == 0 && creeperSpawnTime >= firstCreeperSpawnDelay) || (amountSpawned < amountToCatch && creeperSpawnTime >= creeperSpawnDelay)) {
                SpawnCreeper();
            }
        }

        private void SpawnCreeper() {
            var path = LocationLogic.TableLayout.GetCreeperPath();
            CreeperView.StartWalking(path);
            GfxManager.Instance.TweenScaleIn(creeper.transform, Vector3.one, OnSpawningCompleted);
            creeper.SetActive(true);
            creeperState = CreeperState.Spawning;
            amountSpawned++;
            creeperSpawnTime = 0.0f;
            SoundManager.Instance.PlayFx("SoundFx/creeper_appears", false);
        }

        private void UpdateActive() {
            CreeperView.UpdateWalking();
            if(Utils.InputUtil.IsPressed(creeperCollider)) {
                amountCatched++;
                // Catching the last creeper makes Progress 1, which completes the challenge and
                // makes Update return early from then on.
                Progress = (float)amountCatched / (float)amountToCatch;
                HideCreeper();
                SoundManager.Instance.PlayFx("SoundFx/creeper_caught", false);
            }
            // A creeper that reaches the end of its path without being caught hides as well.
            if(CreeperView.PathCompleted) {
                HideCreeper();
            }
        }

        private void HideCreeper() {
            GfxManager.Instance.TweenScaleOut(creeper.transform, OnHidingCompleted);
            creeperState = CreeperState.Hiding;
        }

        private void OnSpawningCompleted() {
            creeperState = CreeperState.Active;
        }

        private void OnHidingCompleted() {
            creeper.SetActive(false);
            creeperState = CreeperState.Inactive;
        }

        protected override void OnProgressChanged() {
            Label = MakeLabel(IsCompleted, amountCatched, amountToCatch);
        }
    }
}
