/*
 * Animates every descendant object whose name contains "Flame" by stepping its material's texture
 * offset through eight cells of a shared flame sheet. Start collects each material and a random
 * start frame into two parallel lists. Update then advances each flame by one cell per frame while
 * not paused.
 */
using Assets;
using Game.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gfx
{
    /// <summary>
    /// Flame animation Controller
    /// It changes Texture Offset for each flame.
    /// </summary>
    public class FlameAnimationController : AnimationControllerBase
    {
        /// <summary>
        /// materials[i] and frames[i] belong to the same flame; SetupFlames fills both lists in
        /// step.
        /// </summary>
        private IList<Material> materials = new List<Material>();
        private IList<int> frames = new List<int>();

        #region Construction and destruction
        public FlameAnimationController()
        {
        }
        #endregion

        private void Start()
        {
            SetupFlames(gameObject.transform, materials, frames);
        }

        private void Update()
        {
            if (IsPaused || gameObject == null)
                return;

            for (int index = 0; index < materials.Count; index++)
            {
                int frame = frames[index];
                // Shows the current cell, then stores the next one; frame 7 becomes 8, which
                // equals Length and wraps to 0.
                materials[index].mainTextureOffset = AnimationFrameOffsets[frame];

                frame += 1;
                frames[index] = (frame == AnimationFrameOffsets.Length)? 0 : frame;
            }
        }

        /// <summary>
        /// Cells of a 4 × 2 sheet: x steps by 0.25 across four columns and y is 0 or 0.5 for the
        /// two rows.
        /// </summary>
        private readonly static Vector2[] AnimationFrameOffsets = new Vector2[]
        {
            new Vector2(0.00f, 0.00f),
            new Vector2(0.25f, 0.00f),
            new Vector2(0.50f, 0.00f),
            new Vector2(0.75f, 0.00f),
            new Vector2(0.00f, 0.5f),
            new Vector2(0.25f, 0.50f),
            new Vector2(0.50f, 0.50f),
            new Vector2(0.75f, 0.50f)
        };

        private readonly static Vector2 AnimationFrameScale = new Vector2(0.25f, 0.5f);

        private static void SetupFlames(Transform transform, IList<Material> materials, IList<int> frames)
        {
            foreach (Transform child in transform)
            {
                if (child.name.Contains("Flame"))
                {
                    // renderer.material gives each flame its own material copy, so per-flame
                    // offsets don't affect other flames.
                    Material material = child.renderer.material;
                    material.mainTexture = Assets.ResourceCache.GetAsset("Textures/AnimatedFlameTexture") as Texture;

                    // A random start frame keeps the flames out of step.
                    int animationFrame = UnityEngine.Random.Range(0, AnimationFrameOffsets.Length);
                    material.mainTextureOffset = AnimationFrameOffsets[animationFrame];
                    material.mainTextureScale = AnimationFrameScale;

                    materials.Add(material);
                    frames.Add(animationFrame);
                }

                // Recursion also continues into matching children, so nested flames are found at
                // any depth.
                SetupFlames(child, materials, frames);
            }
        }
    }
}
