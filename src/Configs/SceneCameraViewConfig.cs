/*
 * One camera view of a scene: position, rotation, field of view and an optional string parameter.
 */
using UnityEngine;

namespace Configs
{
    public class SceneCameraViewConfig
    {
        public SceneCameraViewConfig()
        {
            this.Position = this.Rotation = Vector3.zero;
            // The field of view falls back to 30 when the XML omits it, and position and rotation
            // fall back to zero.
            this.FieldOfView = 30.0f;
            this.StringParameter = null;
        }

        public Vector3 Position
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 Rotation
        {
            get;

            // Serialization only
            set;
        }

        public float FieldOfView
        {
            get;

            // Serialization only
            set;
        }

        public string StringParameter
        {
            get;

            // Serialization only
            set;
        }
    }
}
