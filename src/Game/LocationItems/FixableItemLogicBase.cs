/*
 * Tracks how far an item is fixed, from 0 to 1, and which waiter is standing at it. Fixing starts
 * when a waiter who can fix arrives, and stops when a waiter leaves, when progress reaches 1, or
 * when a progress update arrives while the present waiter can't fix. Views listen to the three
 * events. Setup must run before targets or the queue mark are read.
 */
using UnityEngine;
using Characters;
using System;
using Game.Characters;
using Utils;

namespace Game.LocationItems
{
    public abstract class FixableItemLogicBase : MonoBehaviour, IFixableItemLogic, ILocationPlaceLogic
    {
        public event EventHandler FixingStarted;
        public event EventHandler FixingStopped;
        public event EventHandler FixingProgressChanged;

        private Vector3[] positions;
        private float fixingProgress;
        /// <summary>
        /// This is the last waiter to arrive. It is cleared only when that same waiter leaves.
        /// </summary>
        private WaiterLogic waiter;
        
        protected FixableItemLogicBase()
        {
            
        }
        
        protected void Setup(Vector3 waiterPosition, float initFixingProgress)
        {
            this.positions = new Vector3[] { waiterPosition };
            this.fixingProgress = initFixingProgress;
        }
        
        public virtual Vector3 QueueMarkPosition
        {
            get
            {
                return positions[0];
            }
        }
        
        public void GetTargets(CharacterLogic characterLogic, out Vector3[] positions, out Vector3[] directions)
        {
            positions = this.positions;
            directions = null;
        }

        public void OnArrived(CharacterLogic characterLogic)
        {
            if (characterLogic is WaiterLogic)
            {
                waiter = characterLogic as WaiterLogic;
                
                // FixingStarted needs an unfixed item and a waiter who can fix items.
                if (!IsFixed && waiter.CanFixItems && FixingStarted != null)
                {
                    FixingStarted(this, EventArgs.Empty);
                }
            }
        }

        public void OnLeft(CharacterLogic characterLogic)
        {
            if (characterLogic == waiter)
            {
                waiter = null;
            }
            // Any waiter leaving an unfixed item raises FixingStopped, even if it was not the
            // tracked waiter.
            if (characterLogic is WaiterLogic && 
                !IsFixed &&
                FixingStopped != null)
            {
                FixingStopped(this, EventArgs.Empty);
            }
        }
        
        public float FixingProgress 
        {
            get
            {
                return fixingProgress;
            }
            set
            {
                // Clamping means overshoot still lands exactly on 1. For example, 0.9 plus 0.2
                // stores 1, which sets IsFixed.
                float clampedValue = Mathf.Clamp01(value);
                
                if (fixingProgress != clampedValue) 
                {
                    // If the present waiter can no longer fix, the update is dropped and
                    // FixingStopped fires instead, so progress stays where it was.
                    if (waiter != null && !waiter.CanFixItems && FixingStopped != null)
                    {
                        FixingStopped(this, EventArgs.Empty);
                        return;
                    }

                    fixingProgress = clampedValue;

                    if (FixingProgressChanged != null)
                    {
                        FixingProgressChanged(this, EventArgs.Empty);
                    }

                    // Reaching 1 raises FixingProgressChanged first and then FixingStopped.
                    if (fixingProgress == 1)
                    {
                        if (FixingStopped != null)
                        {
                            FixingStopped(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }
        
        public bool IsFixed
        {
            get
            {
                // The exact comparison works because the setter clamps to 1.
                return fixingProgress == 1;
            }
        }
    }
}
