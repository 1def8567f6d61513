/*
 * Plays a diner-unlock cut scene in two stages: a scripted padlock animation, then an owner
 * character who speaks and leaves. A subclass's Setup override calls Setup with its padlock object
 * name. When the tween sequence ends, the lock is hidden and CreateOwnerCharacter supplies the
 * view, whose Added event runs the subclass's OwnerCharacterAdded. The subclass's speech queue
 * must end by removing the character, which unsubscribes and disposes the view and then raises
 * Completed.
 */
using System;
using Gfx;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UI;
using UnityEngine;
using Sounds;

namespace WorldMap.CutScenes
{
    public abstract class DinerUnlockedBase : MonoBehaviour
    {
        private GameObject lockModel;

        /// <summary>
        /// Raised after the owner character has been removed and disposed.
        /// </summary>
        public event EventHandler Completed;

        public abstract void Setup();

        /// <summary>
        /// Set when the padlock animation ends and cleared again when the character is removed.
        /// </summary>
        protected UICharacterView OwnerCharacter { get; private set; }

        protected void Setup(string lockModelName)
        {
            lockModel = GameObject.Find(lockModelName);

            // The padlock's shackle child, rotated separately so that the lock appears to open.
            GameObject lockFbx = GameObject.Find(lockModelName + "/PadlockLoop");

            Quaternion start = lockModel.transform.rotation;
            // Multiplying on the right rotates about the lock's own forward axis, so the wobble is
            // ±20° from its starting orientation, whatever that orientation is.
            Quaternion left = start * Quaternion.AngleAxis(20, Vector3.forward);
            Quaternion right = start * Quaternion.AngleAxis(-20, Vector3.forward);

            var seqParms = new SequenceParms()
                .OnComplete(OnSequenceCompleted)
                .AutoKill(true);

            var sequence = new Sequence(seqParms);

            // Timeline: 1 s wait, 0.2 s left swing, 0.8 s elastic return, 0.5 s pause, 0.2 s right
            // swing, 0.8 s return, 0.8 s shackle opening, 0.2 s pause and 1 s lift. That is about
            // 5.5 s before OnSequenceCompleted runs.
            sequence.AppendInterval(1);

            // left
            var parms = new TweenParms()
                .Prop("rotation", left)
                .Ease(EaseType.EaseOutSine);
            // The sound path travels as the callback parameter and is read back from parms[0] in
            // PlaySound.
            sequence.AppendCallback(PlaySound, "SoundFx/unlocking_click");
            sequence.Append(HOTween.To(lockModel.transform, 0.2f, parms));

            // back to start
            parms = new TweenParms()
                .Prop("rotation", start)
                .Ease(EaseType.EaseOutElastic);
            sequence.Append(HOTween.To(lockModel.transform, 0.8f, parms));

            sequence.AppendInterval(0.5f);

            // right
            parms = new TweenParms()
                .Prop("rotation", right)
                .Ease(EaseType.EaseOutSine);

            sequence.Append(HOTween.To(lockModel.transform, 0.2f, parms));

            sequence.AppendCallback(PlaySound, "SoundFx/new_dinner_unlocks_fb2");

            // back to start
            parms = new TweenParms()
                .Prop("rotation", start)
                .Ease(EaseType.EaseOutElastic);
            sequence.Append(HOTween.To(lockModel.transform, 0.8f, parms));
            // The burst fires at the lock's position as the second wobble settles, before the
            // shackle opens.
            sequence.AppendCallback(ShowBurst);

            // open the padlock loop
            Quaternion left2 = lockFbx.transform.rotation * Quaternion.AngleAxis(20, Vector3.forward);

            parms = new TweenParms()
                .Prop("rotation", left2)
                .Ease(EaseType.EaseOutElastic);
            sequence.Append(HOTween.To(lockFbx.transform, 0.8f, parms));

            sequence.AppendInterval(0.2f);

            // up
            Vector3 pos = lockModel.transform.position;
            // Only the height changes. EaseInBack dips slightly before the lock rises to y 700.
            pos.y = 700;

            parms = new TweenParms()
                .Prop("position", pos)
                .Ease(EaseType.EaseInBack);
            sequence.Append(HOTween.To(lockModel.transform, 1, parms));

            sequence.Play();
        }

        private void PlaySound(TweenEvent e)
        {
            SoundManager.Instance.PlayFx((e.parms[0] as string), false);
        }

        private void ShowBurst()
        {
            GfxManager.Instance.CreateStarBurstParticle(lockModel.transform.position, 100);
        }

        private void OnSequenceCompleted()
        {
            // Hiding the lock first lets the character appear over the unlocked diner. Creating
            // the view is what starts the second stage.
            lockModel.SetActive(false);
            OwnerCharacter = CreateOwnerCharacter();
            OwnerCharacter.Added += OnOwnerCharacterAdded;
            OwnerCharacter.Removed += OnOwnerCharacterRemoved;
        }

        private void OnOwnerCharacterAdded(object sender, EventArgs args)
        {
            OwnerCharacterAdded();
        }

        private void OnOwnerCharacterRemoved(object sender, EventArgs args)
        {
            // Unsubscribing before Dispose keeps further events from reaching this object once the
            // view is gone.
            OwnerCharacter.Added -= OnOwnerCharacterAdded;
            OwnerCharacter.Removed -= OnOwnerCharacterRemoved;
            OwnerCharacter.Dispose();
            OwnerCharacter = null;
            Completed(this, EventArgs.Empty);
        }

        protected abstract UICharacterView CreateOwnerCharacter();

        protected abstract void OwnerCharacterAdded();
    }
}
