/*
 * Describes an animation clip entry: name, clip ID, playback speed (default 1) and wrap mode
 * (default WrapMode.Default).
 */
using UnityEngine;


namespace Configs
{
    public class AnimationConfig
    {
        /// <summary>
        /// Bit flags carried in an animation event's int parameter, telling PenguinCharacterView
        /// which features a clip drives.
        /// </summary>
        [System.Flags]
        public enum ControlFlags : byte
        {
            None = 0,
            Eyes = 1,
            Beak = 2
        }

        public AnimationConfig()
        {
            Speed = 1;
            WrapMode = WrapMode.Default;
        }

        public string Name { get; set; }

        public string ClipId { get; set; }

        public float Speed { get; set; }

        public WrapMode WrapMode { get; set; }
    }
}
