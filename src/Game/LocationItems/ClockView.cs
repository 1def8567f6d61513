/*
 * Drives the clock item's on-screen face and hand from a progress value, where 1 is full time and
 * 0 is run out, and adds a looping warning pulse with ticks near the end. Setup must run first,
 * because it hooks the ClockLogic pause, unpause and extra-time events. OnModelsCreated must run
 * before any progress value or extra-time change arrives, because it finds the hand and attaches
 * the face that those handlers use. The pulse tween is created once and is then only paused,
 * resumed or killed.
 */
using Configs;
using Gfx;
using Holoville.HOTween;
using Sounds;
using UnityEngine;

namespace Game.LocationItems
{
    public class ClockView : UpgradableItemView 
    {
        /// <summary>
        /// The negative X and Y components mirror the face on those two axes.
        /// </summary>
        private static readonly Vector3 FaceScale = new Vector3(-28, -28, 28);
        private static readonly Vector3 FaceRotation = new Vector3(0,180,-90);
               
        
        private Transform handChild;
        /// <summary>
        /// This starts at -1, outside the 0..1 range, so the first assignment of 1 in
        /// OnModelsCreated is not skipped by the equality check.
        /// </summary>
        private float timeProgress = -1;
        private ClockFace face;
        private Tweener timeoutTween;
        /// <summary>
        /// This flips after each tween step, so the tick sound plays on every other step, which is
        /// once per full grow-and-shrink cycle.
        /// </summary>
        private bool skipTimeoutTick;
        
        public ClockView()
        {

        }
        
        public override void Setup()
        {
            // Logic must be a ClockLogic here, or the casts below yield null.
            base.Setup();

            (Logic as ClockLogic).Paused += OnPaused;
            (Logic as ClockLogic).Unpaused += OnUnpaused;
            (Logic as ClockLogic).HasExtraTimeChanged += OnHasExtraTimeChanged;
        }

        private void OnPaused(object sender, System.EventArgs args)
        {
            // The tween only exists once progress has dropped below 0.125, so earlier pause or
            // unpause events have nothing to act on.
            if (timeoutTween != null)
            {
                timeoutTween.Pause();
            }
        }

        private void OnUnpaused(object sender, System.EventArgs args)
        {
            if (timeoutTween != null)
            {
                timeoutTween.Play();
            }
        }

        private void OnHasExtraTimeChanged(object sender, System.EventArgs args)
        {
            // The face material swaps between the normal and the extra-time material. This needs
            // face, which is created in OnModelsCreated.
            bool hasExtraTime = (Logic as ClockLogic).HasExtraTime;
            face.Material = (Material)Assets.ResourceCache.GetAsset(hasExtraTime ? "Materials/ClockFaceExtraTimeMaterial" : "Materials/ClockFaceMaterial");
        }
        
		protected override void OnModelsCreated()
		{
			// The first model must contain children named "Clock_Basic_Large_Hand" and "Face".
			GameObject model = Models[0];
			
			handChild = model.transform.Find("Clock_Basic_Large_Hand");
			
			GameObject faceObject = model.transform.Find("Face").gameObject; 
            face = faceObject.AddComponent<ClockFace>();
            face.Material = (Material)Assets.ResourceCache.GetAsset("Materials/ClockFaceMaterial");
            faceObject.transform.localScale = FaceScale;
            faceObject.transform.localEulerAngles = FaceRotation;
            
            TimeProgress = 1;
		}

        /// <summary>
        /// Maps progress to a hand angle and a face fill. Mathf.Lerp clamps its third argument, so
        /// 1 gives -90 degrees, 0.5 gives 90 and 0 gives 270, while the fill runs from 0 to 1 as
        /// time runs out.
        /// </summary>
        public float TimeProgress
        {
            set
            {
                if (timeProgress == value)
                {
                    return;
                }
                
                timeProgress = value;
                float angle = Mathf.Lerp(-90, 270, 1-value);
                handChild.localEulerAngles = new Vector3(0, 0, angle);

                face.FillAmount = (1 - value);

                // This fires the first time progress falls below 0.125. The tween loops between
                // the normal scale and 1.2 times it every 0.8 s without end, and later rises in
                // progress do not stop it.
                if (value < 0.125f && timeoutTween == null)
                {
                    var parms = new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseInOutSine).OnStepComplete(OnTweenStepComplete).Loops(int.MaxValue, LoopType.Yoyo);
                    timeoutTween = HOTween.To (base.gameObject.transform, 0.8f, parms);
                }
            }
        }

        private void OnTweenStepComplete()
        {
            // Once progress reaches 0 or below, the pulse keeps running but ticks stop.
            if (timeProgress > 0)
            {
                if (!skipTimeoutTick)
                {
                    SoundManager.Instance.PlayFx("SoundFx/tick");
                }                
                skipTimeoutTick = !skipTimeoutTick;
            }
        }

        private void OnDestroy()
        {
            // Killing the tween on destroy stops it from animating a transform that no longer
            // exists.
            if (timeoutTween != null)
            {
                timeoutTween.Kill();
                timeoutTween = null;
            }
        }
    }
}
