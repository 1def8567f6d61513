/*
 * Generic place in a scene given by position, rotation and collider size, plus an optional string
 * parameter. The constructor zeroes the vectors and nulls the string, so absent XML elements keep
 * those values.
 */
using UnityEngine;

namespace Configs
{
    public class ScenePlaceConfig
    {
        public ScenePlaceConfig()
        {
            this.Rotation = this.Position = this.ColliderSize = Vector3.zero;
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

        public Vector3 ColliderSize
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
