/*
 * Owns one snow particle instance, which can be attached to a parent at a local offset, and
 * destroys it on Dispose. CreateForMainCamera attaches it above and ahead of the main camera.
 */
using System;
using Assets;
using UnityEngine;

namespace WorldMap.Gfx
{
    public class SnowEffect : IDisposable
    {
        private GameObject snowParticle;

        public SnowEffect() 
        {
            snowParticle = ResourceCache.GetGameObjectInstance("Prefabs/Gfx/SnowParticle");
        }

        public SnowEffect(Transform parent, Vector3 positionOffset) : this()
        {
            Transform transform = snowParticle.transform;
            // Matching the parent's pose before parenting leaves an identity local rotation. The
            // local position is then set to the offset.
            transform.position = parent.position;
            transform.rotation = parent.rotation;
            transform.parent = parent;
            transform.localPosition = positionOffset;
        }
        /// <summary>
        /// In camera space this is 23 units up and 50 units forward.
        /// </summary>
        private static readonly Vector3 MainCameraOffset = new Vector3(0.0f, 23.0f, 50.0f);

        public static SnowEffect CreateForMainCamera()
        {
            return new SnowEffect(Camera.main.transform, MainCameraOffset);
        }

        public void Dispose()
        {
            // Destroy is deferred to the end of the frame, so detaching first removes the particle
            // from the parent's hierarchy at once.
            snowParticle.transform.parent = null;
            UnityEngine.Object.Destroy(snowParticle);
        }
    }
}
