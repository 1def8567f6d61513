/*
 * Base behaviour for a character's logic: it keeps a target position, a target direction and a
 * pause state. SetTargets asks a location place for candidate positions and directions, then keeps
 * the candidate nearest to the character. GoToLocationPlace does nothing here and is left for
 * subclasses. Pause and Unpause change IsPaused and raise their events only on a real change of
 * state.
 */
using System;
using Game.Core;
using Game.LocationItems;
using UnityEngine;


namespace Characters
{
    public class CharacterLogic : MonoBehaviour, IPausable
    {
        /// <summary>
        /// CharacterView takes a delegate of this type to place a speech bubble somewhere other
        /// than the character.
        /// </summary>
        public delegate Vector3 PositionProvider();


        private Transform goTransform;
        private ILocationPlaceLogic targetPlace;
        private Vector3 targetPosition;
        private Vector3 targetDirection;


        public event EventHandler Paused;
        public event EventHandler Unpaused;


        public virtual void GoToLocationPlace(ILocationPlaceLogic locationPlace)
        {
        }

        /// <summary>
        /// Caches the transform that SetTargets reads, so SetTargets works only after Awake.
        /// </summary>
        private void Awake()
        {
            goTransform = transform;
        }

        protected void SetTargets(ILocationPlaceLogic place)
        {
            Vector3[] targets;
            Vector3[] directions;
            place.GetTargets(this, out targets, out directions);
            SetTargets(targets, directions);
        }

        /// <summary>
        /// Picks the position nearest the character. For example, with candidates (0,0,0) and
        /// (5,0,0) and the character at (4,0,0), the distances are 4 and 1, so index 1 is chosen.
        /// Ties go to the lower index because the comparison is strict, and a single candidate is
        /// taken without measuring. A non-null directions array must be at least as long as
        /// positions.
        /// </summary>
        protected void SetTargets(Vector3[] positions, Vector3[] directions)
        {
            int targetIndex = 0;
            if (positions.Length > 1)
            {
                Vector3 goPosition = goTransform.position;
                float minDistance = float.MaxValue;
                for (int index = 0; index < positions.Length; index++)
                {
                    float distance = Vector3.Distance(positions[index], goPosition);
                    if (minDistance > distance)
                    {
                        minDistance = distance;
                        targetIndex = index;
                    }
                }
            }
            targetPosition = positions[targetIndex];
            // Without directions, the chosen position itself is stored as the direction.
            targetDirection = directions == null ? targetPosition : directions[targetIndex];
        }

        public Vector3 TargetPosition
        {
            get { return targetPosition; }
            protected set { targetPosition = value; }
        }

        public Vector3 TargetDirection
        {
            get { return targetDirection; }
            protected set { targetDirection = value; }
        }

        public void Pause()
        {
            // Repeated Pause calls raise Paused only once.
            if (!IsPaused)
            {
                IsPaused = true;
                if (Paused != null)
                    Paused(this, EventArgs.Empty);
            }
        }

        public void Unpause()
        {
            if (IsPaused)
            {
                IsPaused = false;
                if (Unpaused != null)
                    Unpaused(this, EventArgs.Empty);
            }
        }

        public bool IsPaused { get; private set; }
    }
}
