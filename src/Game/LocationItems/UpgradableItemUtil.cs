/*
 * Plays a star burst over each child of an item so a whole upgraded item sparkles at once.
 */
using App;
using Gfx;
using UnityEngine;
using Utils;

namespace Game.LocationItems
{
    public static class UpgradableItemUtil
    {
        public static void ShowUpgradeStarBurst(Transform itemTransform)
        {
            // Iterating a Transform visits its direct children only; children without bounds get
            // no burst.
            foreach (Transform childItem in itemTransform)
            {
                Bounds? childItemBounds = childItem.gameObject.GetBounds();
                if (childItemBounds.HasValue)
                {
                    Vector3 particlePosition = childItemBounds.Value.center;
                    GfxManager.Instance.CreateStarBurstParticle(particlePosition, AppQualityOptions.SmallStarBurstParticleCount);
                }
            }
        }
    }
}
