/*
 * Receives animation events that Unity calls by method name on this component and forwards them to
 * delegate fields that other code assigns. Start and completion events pass the original
 * AnimationEvent on, while the beak and eye events turn into a single open or closed flag. Each
 * method does nothing when its delegate is unassigned. Because the delegates are public fields,
 * assigning one with = replaces any handler already attached.
 */
namespace Game.Characters {

    using UnityEngine;

    public class AnimationEventListener : MonoBehaviour {

        public delegate void AnimationEventHandler(AnimationEvent animEvent);
        public AnimationEventHandler OnAnimationStarted;
        public AnimationEventHandler OnAnimationCompleted;

        /// <summary>
        /// Both the open and close beak events go through this one delegate: true for open, false
        /// for closed.
        /// </summary>
        public delegate void BeakStateHandler(bool open);
        public BeakStateHandler OnSetBeakState;

        /// <summary>
        /// Both eye events go through this one delegate, with the flag giving the new eye state.
        /// </summary>
        public delegate void EyesStateHandler(bool open);
        public EyesStateHandler OnSetEyesState;

        private void AnimationStarted(AnimationEvent animEvent) {
            if (this.OnAnimationStarted != null) {
                this.OnAnimationStarted(animEvent);
            }
        }

        private void AnimationCompleted(AnimationEvent animEvent) {
            if (this.OnAnimationCompleted != null) {
                this.OnAnimationCompleted(animEvent);
            }
        }

        /// <summary>
        /// The AnimationEvent argument is ignored; only which method the clip names decides the
        /// state passed on.
        /// </summary>
        private void OpenBeak(AnimationEvent animEvent) {
            if (this.OnSetBeakState != null) {
                this.OnSetBeakState(true);
            }
        }

        private void CloseBeak(AnimationEvent animEvent) {
            if (this.OnSetBeakState != null) {
                this.OnSetBeakState(false);
            }
        }

        private void OpenEyes(AnimationEvent animEvent) {
            if (this.OnSetEyesState != null) {
                this.OnSetEyesState(true);
            }
        }

        private void CloseEyes(AnimationEvent animEvent) {
            if (this.OnSetEyesState != null) {
                this.OnSetEyesState(false);
            }
        }
    }
}
