using UnityEngine;

namespace Game.Gfx
{
    /// <summary>
    /// Shades the location's sky over the day, from the morning colour at TimeProgress 1 to the
    /// evening colour at closing, 0.
    /// </summary>
    public class SkyController : AnimationControllerBase
    {
        private static readonly Color MorningColor = new Color(1f, 1f, 1f);
        private static readonly Color EveningColor = new Color(1f, 0.55f, 0.35f);

        private Material[] materials;

        protected override void Setup()
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            materials = new Material[renderers.Length];
            for (int i = 0; i < renderers.Length; i++)
            {
                materials[i] = renderers[i].material;
            }
        }

        public float TimeProgress
        {
            set
            {
                // A paused sky keeps its colour until the day runs again.
                if (IsPaused)
                    return;

                Color color = Color.Lerp(EveningColor, MorningColor, value);
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].color = color;
                }
            }
        }
    }
}
