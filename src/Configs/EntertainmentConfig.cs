/*
 * Upgrade config for an entertainment item that adds an icon texture id, a collider box given as
 * center and size vectors, and a feature value that stays ItemFeature.None when the XML leaves it
 * out.
 */
using UnityEngine;

namespace Configs
{
    public class EntertainmentConfig : UpgradeConfig, IIconConfig
    {
        public EntertainmentConfig()
        {
            this.Feature = ItemFeature.None;
        }

        public string IconTextureId
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 ColliderCenter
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

        public ItemFeature Feature
        {
            get;

            // Serialization only
            set;
        }
    }
}
