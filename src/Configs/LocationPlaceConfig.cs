/*
 * Describes a place in a location by five vectors: position, rotation, direction, target and
 * collider size. Translate returns copies of one place or a list of places shifted by an offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Configs
{
    public class LocationPlaceConfig
    {
        public LocationPlaceConfig()
        {
            // The parameterless constructor, which XmlSerializer needs, zeroes all five vectors.
            this.Rotation = this.Position = this.Direction = this.Target = this.ColliderSize = Vector3.zero;
        }

        /// <summary>
        /// ColliderSize is not set here, so it keeps the Vector3 default of zero.
        /// </summary>
        public LocationPlaceConfig(Vector3 position, Vector3 rotation, Vector3 direction, Vector3 target)
        {
            this.Position = position;
            this.Rotation = rotation;
            this.Direction = direction;
            this.Target = target;
        }

        /// <summary>
        /// Position, Direction and Target are all shifted like points, while Rotation is copied
        /// unchanged and ColliderSize ends up zero. For example, Position (1,0,2) with offset
        /// (0,0,3) becomes (1,0,5).
        /// </summary>
        public static LocationPlaceConfig Translate(LocationPlaceConfig input, Vector3 offset)
        {
            return new LocationPlaceConfig(input.Position + offset, input.Rotation, input.Direction + offset, input.Target + offset);
        }

        /// <summary>
        /// Returns a new mutable list in input order and leaves the input list unchanged.
        /// </summary>
        public static IList<LocationPlaceConfig> Translate(IList<LocationPlaceConfig> input, Vector3 offset)
        {
            int count = input.Count;
            IList<LocationPlaceConfig> result = new List<LocationPlaceConfig>(count);

            for (int i = 0; i < count; i++)
            {
                result.Add(Translate(input[i], offset));
            }

            return result;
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

        public Vector3 Direction
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 Target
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
    }
}
