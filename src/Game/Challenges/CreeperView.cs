/*
 * Moves a creeper along a path found by the inherited character pathfinding. StartWalking places
 * it and requests the path. UpdateWalking, called each frame while active, puts it on the current
 * path point, faces the next one and advances until the path ends.
 */
using System.Collections.Generic;
using Characters;
using UnityEngine;

namespace Game.Challenges {

    public class CreeperView : CharacterView {

        private const float CreeperMoveSpeed = 1.4f;

        public float FixRotationValue { get; set; }

        public bool PathCompleted { get; private set; }

        public CreeperView() { }

        protected override void Awake() {
            base.Awake();
            FixRotationValue = 0.0f;
        }

        public void StartWalking(IList<Vector3> path) {
            // Expects at least one point; only the first two are used, as the start position and
            // the pathfinding target.
            transform.position = path[0];
            PathCompleted = path.Count == 1;
            if(!PathCompleted) {
                MoveSpeed = CreeperMoveSpeed;
                FindPathToTarget(path[1]);
            }
        }

        public void UpdateWalking() {
            if(!IsPathReady) {
                return;
            }
            var nextPoint = GetCurPathPoint();
            if(nextPoint != null) {
                goTransform.position = nextPoint.Value;
                var lookAtPoint = GetNextPathPoint();
                if(lookAtPoint != null) {
                    goTransform.LookAt(lookAtPoint.Value);
                    // Adds a fixed turn about the vertical axis after LookAt, e.g. 90 degrees for
                    // the fish-bone model.
                    if(FixRotationValue != 0.0f) {
                        goTransform.Rotate(Vector3.up, FixRotationValue);
                    }
                }
            }
            if(MoveToNextPathPoint()) {
                PathCompleted = true;
            }
        }
    }
}
