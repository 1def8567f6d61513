/*
 * Spawns particle effects from pooled prefab instances and tracks each one until it is spent.
 * Every creator adds its system to particles, and Update, driven through GfxManager.Update,
 * releases a system back to ResourceCache once emission is off and its last particle has died.
 * One-shot bursts therefore clean themselves up, while emitting effects last until
 * StopParticleEmission or Remove turns emission off. Star trails and dust clouds are also recorded
 * per target so Remove can detach them, and frost breath bursts are capped by a quality setting
 * and counted by object name.
 */
using System.Collections.Generic;

using UnityEngine;


namespace Gfx
{
    /// <summary>
    /// Particle manager.
    /// </summary>
    public class ParticleManager
    {
        #region Constants

        /// <summary>
        /// Names frost breath instances so Update can recognise one and lower the count when it is
        /// released.
        /// </summary>
        private const string FrostBreathParticleName = "__frostBreathParticle__";

        #endregion

        #region Fields

        /// <summary>
        /// Live frost breath bursts: raised on creation, lowered when Update releases one, reset by
        /// Clear.
        /// </summary>
        private int frostBreathParticleCount;
        /// <summary>
        /// Every system still tracked, in creation order; Update walks it backwards to remove
        /// entries.
        /// </summary>
        private IList<ParticleSystem> particles = new List<ParticleSystem>();
        /// <summary>
        /// One effect per target; a later creation for the same target replaces the mapping.
        /// </summary>
        private Dictionary<object, ParticleSystem> targetToParticleDict = new Dictionary<object, ParticleSystem>();
        #endregion

        #region Constructors

        public ParticleManager()
        {
        }

        #endregion

        #region Public

        public void CreateFrostBreath(Transform target, Vector3 offset)
        {
            // Past the quality cap the burst is skipped without notice.
            if (frostBreathParticleCount >= App.AppQualityOptions.MaxFrostBreathParticleCount) {
                return;
            }

            var particleObject = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Gfx/FrostBreathParticle");
            particleObject.name = FrostBreathParticleName;

            var particleTransform = particleObject.transform;
            particleTransform.position = target.position;
            particleTransform.rotation = target.rotation;
            // After copying the target's pose, the offset is applied along the target's local
            // axes, so it follows the target's facing.
            particleTransform.Translate(offset, target);

            var particle = particleObject.GetComponent<ParticleSystem>();
            // A one-shot burst of 6: emission goes off at once, so Update releases it when those
            // particles die. It is not parented, so it stays where it spawned.
            particle.Emit(6);
            particle.enableEmission = false;

            particles.Add(particle);
            ++frostBreathParticleCount;
        }

        public ParticleSystem CreateStarBurst(Vector3 position, int particleCount)
        {
            return CreateParticle(position, "Prefabs/Gfx/StarBurstParticle", particleCount, 0f);
        }

        public ParticleSystem CreateParticle(Vector3 position, string assetId, int emitCount, float emissionRate)
        {
            var particleObject = Assets.ResourceCache.GetGameObjectInstance(assetId);
            particleObject.transform.position = position;

            var particle = particleObject.GetComponent<ParticleSystem>();
            particle.Emit(emitCount);
            // Emission and looping are on only for a positive rate. Example: emitCount 10 with
            // rate 0 gives one burst of 10 that Update reclaims; rate 5 keeps emitting until
            // stopped.
            particle.loop = particle.enableEmission = emissionRate > 0f;
            particle.emissionRate = emissionRate;
            particle.Play();

            particles.Add(particle);

            return particle;
        }

        public void StopParticleEmission(ParticleSystem particle)
        {
            // Turning emission off is what lets Update release the system after its remaining
            // particles die; the entry stays in the list until then.
            particle.enableEmission = false;
            particle.emissionRate = 0f;
            particle.loop = false;
            particle.Stop();
        }

        public ParticleSystem CreateSpeedMoveParticle(Transform target)
        {
            var particleObject = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Gfx/SpeedMoveParticle");
            particleObject.transform.position = target.transform.position;
            // Parented so it moves with the target; after an initial 10 it loops at 20 per second
            // and is not recorded per target, so the caller must end it with StopParticleEmission.
            particleObject.transform.parent = target;

            var particle = particleObject.GetComponent<ParticleSystem>();
            particle.Emit(10);
            particle.enableEmission = true;
            particle.emissionRate = 20f;
            particle.loop = true;
            particle.Play();
            particles.Add(particle);

            return particle;
        }

        public void CreateStarTrail(Transform target)
        {
            var particleObject = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Gfx/StarTrailParticle");

            var particleTransform = particleObject.transform;
            particleTransform.position = target.position;
            particleTransform.parent = target;

            var particle = particleObject.GetComponent<ParticleSystem>();
            particle.enableEmission = true;
            // Recorded so Remove(target) can end the trail.
            targetToParticleDict[target] = particle;

            particles.Add(particle);
        }

        public void CreateDustCloud(Transform target, Vector3 position)
        {
            var particleObject = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Gfx/DustCloudParticle");

            var particleTransform = particleObject.transform;
            particleTransform.position = position;
            particleTransform.parent = target;

            var particle = particleObject.GetComponent<ParticleSystem>();
            particle.Emit(3);
            particle.enableEmission = true;
            particle.Play();
            targetToParticleDict[target] = particle;

            particles.Add(particle);
        }

        public void RemoveDustCloud(Transform target)
        {
            // Detaches whatever effect is recorded for the target, not only a dust cloud.
            Remove(target);
        }

        public ParticleSystem CreateStarFlow(Vector3 position)
        {
            var particleObject = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Gfx/StarFlowParticle");
            particleObject.transform.position = position;

            var particle = particleObject.GetComponent<ParticleSystem>();
            particle.enableEmission = true;

            particles.Add(particle);

            return particle;
        }

        public ParticleSystem CreateStarFall(int particleEmissionRate)
        {
            var particleObject = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Gfx/StarFallParticle");
            var particle = particleObject.GetComponent<ParticleSystem>();
            // Viewport points (0, 0.5) and (1, 1) at depth 500 bound the upper half of the view;
            // the emitter sits at their midpoint and is scaled to that region's width and height.
            var screenCenterL = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.5f, 500));
            var origin = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 500));
            var screenCenter = (screenCenterL + origin) / 2;
            particleObject.transform.position = screenCenter;
            particleObject.transform.localScale = new Vector3((origin-screenCenterL).x, (origin - screenCenterL).y, 1); 
            particle.emissionRate = particleEmissionRate;
            particle.enableEmission = true;
            particle.Play();

            particles.Add(particle);

            return particle;
        }

        public ParticleSystem CreateConfetti(int particleEmissionRate)
        {
            var particleObject = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Gfx/ConfettiParticle");
            var particle = particleObject.GetComponent<ParticleSystem>();
            // Unlike star fall, the region starts at viewport (0, 0), so confetti spans the whole
            // view.
            var screenCenterL = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 500));
            var origin = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 500));
            var screenCenter = (screenCenterL + origin) / 2;
            particleObject.transform.position = screenCenter;
            particleObject.transform.localScale = new Vector3((origin - screenCenterL).x, (origin - screenCenterL).y, 1);
            particle.emissionRate = particleEmissionRate;
            particle.enableEmission = true;
            particle.Play();

            particles.Add(particle);

            return particle;
        }

        public void Remove(object target)
        {
            // Emission stops and the system is unparented so its live particles finish in place
            // and Update can release it; targets with no entry are ignored.
            if (targetToParticleDict.ContainsKey(target)) {
                var particle = targetToParticleDict[target];
                targetToParticleDict.Remove(target);

                particle.enableEmission = false;
                particle.transform.parent = null;
            }
        }

        public void Update()
        {
            // Walks backwards so RemoveAt does not shift entries not yet visited.
            for (var i = particles.Count - 1; i >= 0; --i) {
                var p = particles[i];

                // Systems destroyed elsewhere compare equal to null in Unity and are just dropped
                // from the list.
                if (p == null) {
                    particles.RemoveAt(i);
                    continue;
                }

                if (!p.enableEmission && p.particleCount == 0) {
                    particles.RemoveAt(i);
                    var pObj = p.gameObject;
                    Assets.ResourceCache.ReleaseGameObjectInstance(pObj);

                    // The name is the only mark of a frost breath burst, so it is checked to keep
                    // the count in step.
                    if (pObj.name == FrostBreathParticleName) {
                        --frostBreathParticleCount;
                    }
                }
            }
        }

        public void Clear()
        {
            // Destroys instances outright instead of releasing them to ResourceCache, then resets
            // the frost breath count and the per-target map.
            for (var i = 0; i < particles.Count; ++i) {
                if (particles[i] != null) {
                    Object.Destroy(particles[i].gameObject);
                }
            }
            particles.Clear();
            frostBreathParticleCount = 0;

            targetToParticleDict.Clear();
        }

        public void Pause()
        {
            for (var i = 0; i < particles.Count; ++i) {
                particles[i].Pause();
            }
        }


        public void Unpause()
        {
            for (var i = 0; i < particles.Count; ++i) {
                particles[i].Play();
            }
        }

        #endregion
    }
}
