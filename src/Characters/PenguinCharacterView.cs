/*
 * Drives a penguin's idle behaviour. Each frame, countdowns blink the eyes and move the beak, but
 * only for the features the current clip does not control. While idle_1 plays, another countdown
 * switches to idle_2 or idle_3, and both of those return to idle_1 when they finish. Start and
 * completion events arrive through the model's AnimationEventListener. A clip that starts without
 * being the one last requested is stopped and rewound.
 */
using UnityEngine;
using Game.Characters;
using Configs;


namespace Characters
{
    public class PenguinCharacterView : PenguinCharacterViewBase
    {
        private Collider goCollider;
        /// <summary>
        /// The clip last requested; event handlers treat any other clip as unwanted.
        /// </summary>
        protected string animationName;
        /// <summary>
        /// Frames left before the next random idle switch.
        /// </summary>
        protected int animationStateCount;
        protected bool animationControlsEyes;
        protected bool animationControlsBeak;
        /// <summary>
        /// Control flags of the last accepted clip, used to notice when control changes hands.
        /// </summary>
        protected bool prevAnimationControlsEyes;
        protected bool prevAnimationControlsBeak;
        protected bool useRandomIdleAnimations = true;


        public override void Setup()
        {
            Setup(true);
        }

        /// <summary>
        /// base.Setup runs first because modelAnimation and the renderers it caches are used below.
        /// Counts are in frames, since Update lowers each by one per frame.
        /// </summary>
        public void Setup(bool useRandomIdleAnimations)
        {
            base.Setup();
            this.useRandomIdleAnimations = useRandomIdleAnimations;
            goCollider = collider;
            animationName = null;
            // Random.Range with ints excludes its upper bound, so this gives 40 to 69 frames times
            // the factor.
            eyesUpdateCount = Random.Range(40, 70) * EyeBlinkDelayFactor;
            beakUpdateCount = Random.Range(90, 120);
            animationStateCount = Random.Range(150, 300);
            Transform child = goTransform.Find("MainModel");
            AnimationEventListener listener = child.GetComponent<AnimationEventListener>();
            listener.OnAnimationStarted = OnAnimationStarted;
            listener.OnAnimationCompleted = OnAnimationCompleted;
            listener.OnSetBeakState = OnSetBeakState;
            listener.OnSetEyesState = OnSetEyesState;
            // With random idle animations off, the clip plays directly and animationName is set
            // so its start events are accepted as the requested clip.
            if (useRandomIdleAnimations)
                PlayAnimation("customer_standing_idle_1");
            else
            {
                animationName = "customer_standing_idle_1";
                modelAnimation.Play("customer_standing_idle_1");
            }
        }

        #region Animation and Events

        protected virtual void OnAnimationStarted(AnimationEvent animEvent)
        {
            string animName = (string)animEvent.stringParameter;
            // Start events come from the clip itself, so a clip that was not requested is cut off
            // here.
            if (animationName != animName)
            {
                // If another animation starts just stop this new animation
                modelAnimation.Stop(animName);
                modelAnimation.Rewind(animName);
            }
            else
            {
                // intParameter carries ControlFlags bits; for example 3 means the clip drives both
                // eyes and beak.
                AnimationConfig.ControlFlags flags = (AnimationConfig.ControlFlags)animEvent.intParameter;
                animationControlsEyes = ((byte)(flags & AnimationConfig.ControlFlags.Eyes) != 0);
                animationControlsBeak = ((byte)(flags & AnimationConfig.ControlFlags.Beak) != 0);
                // When control passes between the clip and Update, the feature is reset to a
                // neutral state: eyes open, beak closed.
                if (animationControlsEyes != prevAnimationControlsEyes)
                {
                    eyesOpen = true;
                    SetEyelidState(EyelidState.AllOpen);
                }
                if (animationControlsBeak != prevAnimationControlsBeak)
                {
                    beakOpen = false;
                    SetBeakState(BeakState.Closed);
                }
                prevAnimationControlsEyes = animationControlsEyes;
                prevAnimationControlsBeak = animationControlsBeak;
            }
        }

        protected virtual void OnAnimationCompleted(AnimationEvent animEvent)
        {
            string animName = (string)animEvent.stringParameter;
            if (animName != animationName)
            {
                // Just in case some other player on the floor has triggered the animation
                modelAnimation.Stop(animName);
                modelAnimation.Rewind(animName);
            }
            // Return to first standing idle pose after animation has finished
            if (animName == "customer_standing_idle_2" || animName == "customer_standing_idle_3")
                PlayAnimation("customer_standing_idle_1");
        }

        /// <summary>
        /// Listener callback that lets clips open or close the beak.
        /// </summary>
        void OnSetBeakState(bool open)
        {
            SetBeakState(open ? BeakState.Open : BeakState.Closed);
        }

        void OnSetEyesState(bool open)
        {
            SetEyelidState(open ? EyelidState.AllOpen : EyelidState.AllClosed);
        }

        protected virtual void Update()
        {
            // Eyes stay open for 40 to 69 frames times the factor, then shut for 5 frames.
            if (!animationControlsEyes)
            {
                if (--eyesUpdateCount <= 0)
                {
                    eyesOpen = !eyesOpen;
                    SetEyelidState(eyesOpen ? EyelidState.AllOpen : EyelidState.AllClosed);
                    eyesUpdateCount = eyesOpen ? Random.Range(40, 70) * EyeBlinkDelayFactor : 5;
                }
            }
            if (!animationControlsBeak)
            {
                // The beak stays closed for 90 to 119 frames, then opens for 10 frames.
                if (--beakUpdateCount <= 0)
                {
                    beakOpen = !beakOpen;
                    SetBeakState(beakOpen ? BeakState.Open : BeakState.Closed);
                    beakUpdateCount = beakOpen == false ? Random.Range(90, 120) : 10;
                }
            }

            // Random idle pose animation
            if (useRandomIdleAnimations && modelAnimation.IsPlaying("customer_standing_idle_1"))
            {
                if (--animationStateCount <= 0)
                {
                    PlayRandomStandingIdleAnimation();
                    animationStateCount = Random.Range(150, 300);
                }
            }
        }

        public override void PlayAnimation(string name)
        {
            // Asking again for the clip already requested does nothing, so repeated calls do not
            // restart the 0.3 second crossfade. StopAll stops every other clip.
            if (animationName != name)
            {
                animationName = name;
                modelAnimation.Rewind(name);
                modelAnimation.CrossFade(name, 0.3f, PlayMode.StopAll);
            }
        }

        private void PlayRandomStandingIdleAnimation()
        {
            float rndValue = Random.value;
            if (rndValue < 0.5f)
                PlayAnimation("customer_standing_idle_2");
            else
                PlayAnimation("customer_standing_idle_3");
        }

        /// <summary>
        /// A subclass returning 2 keeps the eyes open for 80 to 138 frames.
        /// </summary>
        public virtual int EyeBlinkDelayFactor { get { return 1; } }

        public bool IsPressed
        {
            // False before Setup caches the collider, or when the object has none.
            get { return goCollider == null ? false : Utils.InputUtil.IsPressed(goCollider); }
        }

        #endregion
    }
}
