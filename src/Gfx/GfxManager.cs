/*
 * Single access point for visual effects: it forwards particle calls to one ParticleManager and
 * tween calls to one TweenManager, both created with the lazily built shared instance. Update
 * ticks only the particles and does nothing while paused. Pause and Unpause switch both managers
 * together and ignore repeated calls, and Remove clears a target from both.
 */
using System.Runtime.InteropServices;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using UnityEngine;


namespace Gfx
{
    /// <summary>
    /// Gfx manager.
    /// </summary>
    public class GfxManager
    {
        #region Fields

        /// <summary>
        /// Created on first read of Instance; the private constructor keeps other code from making
        /// a second one.
        /// </summary>
        private static GfxManager instance;

        private ParticleManager particleManager;
        private TweenManager tweenManager;

        private bool paused;
        #endregion

        #region Constructors

        private GfxManager()
        {
            particleManager = new ParticleManager();
            tweenManager = new TweenManager();
        }

        #endregion

        /// <summary>
        /// First access builds the instance, which also builds both managers.
        /// </summary>
        public static GfxManager Instance    {
            get {
                if (instance == null) {
                    instance = new GfxManager();
                }
                return instance;
            }
        }

        public ParticleSystem CreateParticle(Vector3 position, string assetId, int emitCount = 0, float emissionRate = 0f)
        {
            return particleManager.CreateParticle(position, assetId, emitCount, emissionRate);
        }

        public void StopParticleEmission(ParticleSystem particle)
        {
            particleManager.StopParticleEmission(particle);
        }

        public void CreateFrostBreathParticle(Transform target, Vector3 offset)
        {
            particleManager.CreateFrostBreath(target, offset);
        }

        public void CreateStarTrailParticle(Transform target)
        {
            particleManager.CreateStarTrail(target);
        }

        public ParticleSystem CreateStarBurstParticle(Vector3 position, int particleCount)
        {
            return particleManager.CreateStarBurst(position, particleCount);
        }

        public ParticleSystem CreateSpeedMoveParticle(Transform target)
        {
            return particleManager.CreateSpeedMoveParticle(target);
        }

        public ParticleSystem CreateStarFlowParticle(Vector3 position)
        {
            return particleManager.CreateStarFlow(position);
        }

        public ParticleSystem CreateStarFallParticle(int particleEmissionRate)
        {
            return particleManager.CreateStarFall(particleEmissionRate);
        }

        public ParticleSystem CreateConfetti(int particleEmissionRate)
        {
            return particleManager.CreateConfetti(particleEmissionRate);
        }

        public void CreateDustCloud(Transform target, Vector3 position)
        {
            particleManager.CreateDustCloud(target, position);
        }

        public void RemoveDustCloud(Transform target)
        {
            particleManager.RemoveDustCloud(target);
        }

        public void ClearParticles()
        {
            particleManager.Clear();
        }

        /// <summary>
        /// DefaultParameterValue with Optional gives the same defaults as C# optional parameters:
        /// no callback and EaseInOutSine easing.
        /// </summary>
        public void TweenCamera(Camera target, float duration, Vector3 endPosition, Vector3 endRotation, float endFieldOfView, [DefaultParameterValue(null), Optional] TweenDelegate.TweenCallback completeCallback, [DefaultParameterValue(EaseType.EaseInOutSine), Optional] EaseType easeType)
        {
            tweenManager.TweenCamera(target, duration, endPosition, endRotation, endFieldOfView, completeCallback, easeType);
        }

        public void TweenMainCamera(float duration, Vector3 endPosition, Vector3 endRotation, float endFieldOfView, [DefaultParameterValue(null), Optional] TweenDelegate.TweenCallback completeCallback, [DefaultParameterValue(EaseType.EaseInOutSine), Optional] EaseType easeType)
        {
            // Same as TweenCamera, aimed at Camera.main.
            tweenManager.TweenCamera(Camera.main, duration, endPosition, endRotation, endFieldOfView, completeCallback, easeType);
        }

        public void TweenScaleIn(Transform target, Vector3 endScale, TweenDelegate.TweenCallback completeCallback = null)
        {
            tweenManager.ScaleIn(target, endScale, completeCallback);
        }

        public void TweenScaleOut(Transform target, TweenDelegate.TweenCallback completeCallback = null)
        {
            tweenManager.ScaleOut(target, completeCallback);
        }

        public void TweenScaleBump(Transform target, TweenDelegate.TweenCallback completeCallback = null)
        {
            // Passes no scale, a duration scale of 1 and no delay to the fuller ScaleBump.
            tweenManager.ScaleBump(target, null, 1f, 0f, completeCallback);
        }

        public void TweenScaleBump(Transform target, float scale, float durationScale, float delay = 0, TweenDelegate.TweenCallback completeCallback = null)
        {
            tweenManager.ScaleBump(target, scale, durationScale, delay, completeCallback);
        }


        /// <summary>
        /// Stops effects tied to the target in both managers; on the particle side only effects
        /// that ParticleManager records per target, star trails and dust clouds, are affected.
        /// </summary>
        public void Remove(object target)
        {
            particleManager.Remove(target);
            tweenManager.Remove(target);
        }

        public void Update()
        {
            // While paused nothing is swept, so finished effects stay alive until Unpause.
            if (!paused)
            {
                particleManager.Update();
            }
        }

        public void Pause()
        {
            // The flag makes repeat calls do nothing, so each manager is paused once per pause and
            // resumed once per resume.
            if (!paused)
            {
                paused = true;
                particleManager.Pause();
                tweenManager.Pause();
            }
        }

        public void Unpause()
        {
            if (paused)
            {
                paused = false;
                particleManager.Unpause();
                tweenManager.Unpause();
            }
        }


    }
}
