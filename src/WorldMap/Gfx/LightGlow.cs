/*
 * Makes the meshes under the objects glow_fx_0 to glow_fx_5 flicker by animating the colour of
 * every material that uses one transparent shader. Start collects those materials once and gives
 * each its own phase and speed, stored in lists at the same index. Update then sets a fresh colour
 * on each material every frame. If any glow object is missing, Start throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WorldMap.Gfx
{
    public class LightGlow : MonoBehaviour
    {
        private IList<Material> materials;
        /// <summary>
        /// counts and dCounts run parallel to materials: index i holds that material's phase and
        /// its per-frame step.
        /// </summary>
        private IList<float> counts = new List<float>();
        private IList<float> dCounts = new List<float>();

        private void Start()
        {
            materials = CollectMaterials();

            for (int i = 0; i < materials.Count; i++)
            {
                counts.Add(UnityEngine.Random.Range(0, 10.0f));
                dCounts.Add(UnityEngine.Random.Range(0.4f, 0.7f));
            }
        }

        private IList<Material> CollectMaterials()
        {
            var result = new List<Material>();

            // The bound is inclusive, giving six objects, glow_fx_0 through glow_fx_5.
            for (int i = 0; i <= 5; i++)
            {
                result.AddRange(CollectMaterials("glow_fx_" + i));
            }

            return result;
        }

        private IEnumerable<Material> CollectMaterials(string modelName)
        {
            var materials = new List<Material>();

            GameObject model = GameObject.Find(modelName);

            if (model == null)
            {
                throw new ArgumentException("No model with name: " + modelName);
            }

            foreach (Transform child in model.transform)
            {
                //REMEMBER: child.renderer.materials never return same array!
                //So we first have to get all materials,
                //change their properties and assign materials array at once
                Material[] childMaterials = child.renderer.materials;
                bool hasMaterialsChanged = false;

                for (int i = 0; i < childMaterials.Length; i++)
                {
                    // Only materials with this shader are animated; other materials on the same
                    // renderer are left as they are.
                    if (childMaterials[i].shader.name == "Custom/SomianUnlitTransparent")
                    {
                        materials.Add(childMaterials[i]);
                        hasMaterialsChanged = true;
                    }
                }

                if (hasMaterialsChanged)
                {
                    // Assigning the array back makes the renderer use the same instances that were
                    // collected, so later SetColor calls reach the visible mesh.
                    child.renderer.materials = childMaterials;
                }   
            }

            return materials;
        }

        private void Update()
        {
            for (int i = 0; i < materials.Count; i++)
            {
                // The sine minus up to 0.5 of random noise ranges from about -1.5 to 1.
                // Color32.Lerp clamps t to 0..1, so alpha stays between 255 and 220, and the
                // random term adds flicker.
                float value = Mathf.Sin(counts[i] / 2.0f + 0.5f) - UnityEngine.Random.Range(0, 0.5f);
                Color32 color = Color32.Lerp(
                    new Color32(255, 255, 255, 255),
                    new Color32(255, 255, 255, 220),
                    value);
                materials[i].SetColor("_Color", color);

                // Steps of 0.4 to 0.7, halved inside the sine, make one flicker cycle last about
                // 18 to 31 frames.
                counts[i] += dCounts[i];
            }
        }
    }
}
