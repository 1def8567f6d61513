/*
 * Flies a pooled coin from a start point to an end point over a raised midpoint while flipping it
 * about the x axis, and asks GfxManager for a star trail on the coin's transform. Setup starts two
 * separate tweens of the same total length. When the path tween completes, it calls the caller's
 * callback, then releases the coin and destroys this component. Pause and Unpause rely on Setup
 * having run, since they act on both tweens.
 */
using Game.Gfx;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Game.Gfx
{
    /// <summary>
    /// Money Coin animation controller. It moves a coin along an arched path and then removes it.
    /// It also turns over horizontally.
    /// </summary>
    public class MoneyCoinAnimationController : AnimationControllerBase
    {
        #region Consts
        private readonly Vector3 EarnedEffectOffset = new Vector3(0, 40, 0);
        #endregion

        #region Member
        private GameObject go;

        private Tweener pathTween;
        private Tweener rotationTween;

        // This is called when effect had been completed.
        private TweenDelegate.TweenCallback completeCallback;
        #endregion

        #region Construction and destruction
        public MoneyCoinAnimationController()
        {
        }
        #endregion

        #region Public member
        public void Setup(Vector3 startPosition, Vector3 endPosition, TweenDelegate.TweenCallback completeCallback)
        {
            this.completeCallback = completeCallback;

            // coin
            go = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Props/Single_Coin");
            Transform goTransform = go.transform;
            goTransform.position = startPosition;
            goTransform.localRotation = Quaternion.identity;

            // Path
            Vector3[] path = new Vector3[]
                                        {
                                         startPosition,
                                         (startPosition + endPosition) * 0.5f + EarnedEffectOffset,
                                         endPosition
                                        };
            // The apex is the midpoint raised by EarnedEffectOffset: a start of (0,0,0) and an end
            // of (200,0,0) give (100,40,0). The Linear path type joins the three points with
            // straight segments.
            PlugVector3Path pathPlugin = new PlugVector3Path(path, EaseType.EaseInOutSine, PathType.Linear);
            PlugQuaternion rotation = new PlugQuaternion(Quaternion.AngleAxis(180, Vector3.right), EaseType.Linear, false);

            // The flight takes 1 s per 200 units but never less than 1.3 s: 400 units gives 2 s,
            // and 100 units gives 1.3 s.
            float duration = Mathf.Max(1.3f, Vector3.Distance(startPosition, endPosition) / 200.0f);

            TweenParms tweenParms = new TweenParms()
                                                    .Prop("position", pathPlugin)
                                                    .OnComplete(this.OnPathCompleted);
            // Each loop rotates to 180 degrees about x in duration / 6 seconds, so the six loops
            // span the whole flight.
            TweenParms rotationTweenParms = new TweenParms()
                                                    .Prop("localRotation", rotation)
                                                    .Loops(6);

            pathTween = HOTween.To(goTransform, duration, tweenParms);
            rotationTween = HOTween.To(goTransform, duration / 6.0f, rotationTweenParms);

            // Star trail
            global::Gfx.GfxManager.Instance.CreateStarTrailParticle(goTransform);
        }
        #endregion

        #region Private member
        private void OnPathCompleted()
        {
            // Runs before DisposeResources because that method clears completeCallback.
            this.completeCallback();

            DisposeResources();
            Destroy(this);
        }

        private void DisposeResources()
        {
            if (pathTween != null) pathTween.Kill();
            if (rotationTween != null) rotationTween.Kill();

            if (go != null)
            {
                // Passes the same transform that Setup gave to CreateStarTrailParticle, before the
                // coin goes back to the pool.
                global::Gfx.GfxManager.Instance.Remove(go.transform);

                Assets.ResourceCache.ReleaseGameObjectInstance(go);
                go = null;
            }

            // Cleared so this component no longer holds the caller's delegate.
            completeCallback = null;
        }

        private void OnDestroy()
        {
            DisposeResources();
        }
        #endregion

        #region overrides AnimationControllerBase
        public override void Pause()
        {
            pathTween.Pause();
            rotationTween.Pause();
        }
        public override void Unpause()
        {
            pathTween.Play();
            rotationTween.Play();
        }
        #endregion
    }
}
