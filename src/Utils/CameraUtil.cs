using UnityEngine;
using Gfx;

namespace Utils
{
    // Utility for camera stuff.
    public static class CameraUtil
    {
        /// <summary>
        /// Sets camera and all it's childrens position and rotation values.
        /// </summary>
        public static void SetMainCameraValuesRecursive(Vector3 position, Vector3 eulerAngles, float fieldOfView)
        {
            SetMainCameraValuesRecursive(position, Quaternion.Euler(eulerAngles), fieldOfView);
        }

        /// <summary>
        /// Sets camera and all it's childrens position and rotation values.
        /// </summary>
        public static void SetMainCameraValuesRecursive(Vector3 position, Quaternion rotation, float fieldOfView)
        {
            Camera mainCam = Camera.main;
            if(mainCam == null)
            {
                // Without a main camera nothing changes.
                return;
            }

            mainCam.transform.position = position;
            mainCam.transform.rotation = rotation;
            mainCam.fieldOfView = fieldOfView;

            // GetComponentsInChildren also returns the main camera itself, and by default skips
            // inactive children. Children get the same world position and rotation, so any offset
            // they had is lost.
            Camera[] cameras = mainCam.GetComponentsInChildren<Camera>();
            foreach (Camera cam in cameras)
            {
                cam.transform.position = position;
                cam.transform.rotation = rotation;
                cam.fieldOfView = fieldOfView;
            }
        }
    }
}
