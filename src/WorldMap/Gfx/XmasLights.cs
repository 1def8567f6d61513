/*
 * Alternates two light objects every 0.7 seconds. The second starts hidden and both are toggled
 * together, so they take turns.
 */
using UnityEngine;

namespace WorldMap.Gfx
{
    public class XmasLights : MonoBehaviour
    {
        private const float SwitchLightsDelay = 0.7f;

        private float time;
        private GameObject model_0;
        private GameObject model_1;

        private void Start()
        {
            model_0 = GameObject.Find("xmas_lights_0");
            model_1 = GameObject.Find("xmas_lights_1");

            model_1.SetActive(false);
        }

        private void Update()
        {
            time += UnityEngine.Time.deltaTime;

            if (time >= SwitchLightsDelay)
            {
                // Resetting to zero rather than subtracting drops any overshoot, so each interval
                // can run slightly past 0.7 s.
                time = 0;

                model_0.SetActive(!model_0.activeSelf);
                model_1.SetActive(!model_1.activeSelf);
            }
        }
    }
}
