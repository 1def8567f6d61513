/*
 * Spins two cloud mesh layers slowly about the world's vertical axis at slightly different
 * per-frame rates.
 */
using UnityEngine;

namespace WorldMap.Gfx
{
    public class Clouds : MonoBehaviour
    {
        private GameObject cloudLayer_0;
        private GameObject cloudLayer_1;

        private void Start()
        {
            cloudLayer_0 = GameObject.Find("cloud_layer_0/The_Clouds_mesh");
            cloudLayer_1 = GameObject.Find("cloud_layer_1/The_Clouds_Layer2_mesh");

            // Queue 2900 draws both layers after opaque and alpha-test geometry but before the
            // default transparent queue of 3000. Reading .material gives each renderer its own
            // material copy.
            cloudLayer_0.renderer.material.renderQueue = cloudLayer_1.renderer.material.renderQueue = 2900;
        }

        private void Update()
        {
            cloudLayer_0.transform.RotateAround(Vector3.zero, Vector3.up, 0.01f);
            // Rotating at 0.013° versus 0.01° per frame lets the layers drift past each other.
            cloudLayer_1.transform.RotateAround(Vector3.zero, Vector3.up, 0.013f);
        }
    }
}
