/*
 * Animates a pool of ten ripples that each keep reappearing at a random spot, growing and fading
 * out. Each ModelRecord has its own progress counter and step. Update runs a three-state cycle on
 * that counter: zero respawns the ripple, up to one grows and fades it, and beyond one hides it
 * and resets. Progress is counted per frame, so timing depends on frame rate.
 */
using System.Collections.Generic;
using Assets;
using UnityEngine;

namespace WorldMap.Gfx
{
    public class WaterRipples : MonoBehaviour
    {
        private const int ModelCount = 10;

        private IList<ModelRecord> records = new List<ModelRecord>();

        private void Start()
        {
            for (int i = 0; i < ModelCount; i++)
            {
                GameObject model = ResourceCache.GetGameObjectInstance("Prefabs/Gfx/WaterRipple");
                // Stays hidden until the first Update places and shows it.
                model.SetActive(false);
                records.Add(new ModelRecord(model));
            }
        }

        private void Update()
        {
            for (int i = 0; i < ModelCount; i++)
            {
                ModelRecord record = records[i];

                if (record.model == null)
                {
                    continue;
                }

                float counter = record.counter;

                // Zero marks a ripple waiting to spawn. The first step adds dCounter so the ripple
                // does not respawn on the next frame.
                if (counter == 0.0f)
                {
                    // The integer Random.Range excludes its maximum, so x and z fall in -700 to
                    // 699; y is fixed at -19.
                    record.model.transform.position = new Vector3(
                        Random.Range(-700, 700),
                        -19,
                        Random.Range(-700, 700));
                    record.model.transform.localScale = Vector3.zero;
                    record.material.SetColor("_Color", new Color32(255, 255, 255, 255));
                    record.model.SetActive(true);

                    record.counter += record.dCounter;
                }
                else if (counter <= 1.0f)
                {
                    // Scale grows linearly to 50 at counter 1; for example, counter 0.25 gives
                    // 12.5.
                    record.model.transform.localScale = Vector3.one * 50.0f * counter;

                    if (counter > 0.5f)
                    {
                        // Fading happens only in the second half: counter 0.75 maps to t 0.5
                        // (alpha about 128), and counter 1 reaches alpha 0.
                        record.material.SetColor(
                            "_Color",
                            Color32.Lerp(new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 0), (counter - 0.5f) * 2.0f));
                    }

                    record.counter += record.dCounter;
                }
                else
                {
                    // Resetting to exactly 0 sends the ripple back to the spawn branch next frame,
                    // at a new position.
                    record.model.SetActive(false);
                    record.counter = 0.0f;
                }
            }
        }

        private class ModelRecord
        {
            public readonly GameObject model;

            public readonly Material material;

            public float counter;

            public float dCounter;

            public ModelRecord(GameObject model)
            {
                this.model = model;
                // Reading .material gives this instance its own material, so colour changes do not
                // affect other ripples.
                material = model.renderer.material;
                counter = 0.0f;
                // At 0.004 to 0.005 per frame, a cycle lasts about 200 to 250 frames, plus the
                // spawn and reset frames.
                dCounter = Random.Range(0.004f, 0.005f);
            }
        }
    }
}
