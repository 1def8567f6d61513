/*
 * Flies six bird instances on separate elliptical loops around the world origin. Each ModelRecord
 * holds a random phase, speed, pair of radii and height. Update advances every phase once per
 * frame, so flight speed depends on frame rate.
 */
using System.Collections.Generic;
using Assets;
using UnityEngine;
using Utils;

namespace WorldMap.Gfx
{
    public class Birds : MonoBehaviour
    {
        private const int ModelCount = 6;

        private IList<ModelRecord> records = new List<ModelRecord>();

        private void Start()
        {
            for (int i = 0; i < ModelCount; i++)
            {
                GameObject model = AssetManager.Instance.GetGameObjectInstance("Prefabs/Props/Bird_Baked.unity3d");
                records.Add(new ModelRecord(model));
            }
        }

        private void Update()
        {
            for (int i = 0; i < ModelCount; i++)
            {
                ModelRecord record = records[i];

                // Skips birds whose instance has been destroyed, since Unity's == null is true for
                // destroyed objects.
                if (record.model == null)
                {
                    continue;
                }

                Transform transform = record.model.transform;
                float counter = record.counter;
                // The horizontal path is an ellipse with each radius between 1500 and 1600 units.
                // Height bobs ±50 around baseY at seven times the orbital frequency.
                var position = new Vector3(
                    Mathf.Cos(counter) * record.radiusX,
                    record.baseY + 50 * Mathf.Sin(counter * 7),
                    Mathf.Sin(counter) * record.radiusZ);

                // Looking at the new position before moving there points the bird along its
                // direction of travel.
                transform.LookAt(position);
                transform.position = position;

                // At about 0.005 radians per frame, one full lap takes roughly 1257 frames.
                record.counter += record.dCounter;
            }
        }

        private class ModelRecord
        {
            public readonly GameObject model;

            public float counter;

            public readonly float dCounter;

            public readonly float radiusX;

            public readonly float radiusZ;

            public readonly float baseY;

            public ModelRecord(GameObject model)
            {
                this.model = model;
                // A random start angle spreads the birds around their loops instead of starting
                // them together.
                counter = Random.Range(0.0f, 2 * Mathf.PI);
                dCounter = Random.Range(0.004f, 0.006f);
                radiusX = Random.Range(1500.0f, 1600.0f);
                radiusZ = Random.Range(1500.0f, 1600.0f);
                baseY = Random.Range(180.0f, 220.0f);
            }
        }
    }
}
