/*
 * One skates upgrade level: coin and crystal prices, a move speed, a description, and the ids of
 * the left and right models. Defaults are zero prices, move speed 4 and a patience modifier of 1.
 * Properties marked XmlIgnore with private setters are not read from XML. CustomerPatienceModifier
 * and AddFoodPrice take their values from the constructor, while Prop, Props, IsHiddenInLocation
 * and the two position lists keep their defaults of null or false.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Configs
{
    public class SkatesUpgradeConfig : IAssetContainer, IPricedItem, IUpgradeConfig
    {
        public SkatesUpgradeConfig()
        {
            this.CoinPrice = 0;
            this.CrystalPrice = 0;
            this.CustomerPatienceModifier = 1.0f;
            this.AddFoodPrice = 0;
            // A move speed of 4 applies when the XML has no MoveSpeed element.
            this.MoveSpeed = 4.0f;
        }

        [XmlIgnore]
        public PropConfig Prop
        {
            get;

            // Serialization only
            private set;
        }

        [XmlIgnore]
        public IList<PropConfig> Props
        {
            get;

            // Serialization only
            private set;
        }

        [XmlIgnore]
        public float CustomerPatienceModifier
        {
            get;

            // Serialization only
            private set;
        }

        [XmlIgnore]
        public int AddFoodPrice
        {
            get;

            // Serialization only
            private set;
        }

        [XmlIgnore]
        public bool IsHiddenInLocation
        {
            get;

            // Serialization only
            private set;
        }

        [XmlIgnore]
        public IList<Vector3> ShopTagPositions
        {
            get;

            // Serialization only
            private set;
        }

        [XmlIgnore]
        public IList<Vector3> ShopPurchaseEffectPositions
        {
            get;

            // Serialization only
            private set;
        }

        public string Description
        {
            get;

            // Serialization only
            set;
        }

        public int CoinPrice
        {
            get;

            // Serialization only
            set;
        }

        public int CrystalPrice
        {
            get;

            // Serialization only
            set;
        }

        public float MoveSpeed
        {
            get;

            // Serialization only
            set;
        }

        public string LeftModelId
        {
            get;

            // Serialization only
            set;
        }

        public string RightModelId
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Only the two skate models are gathered, and both ids are added even when null.
        /// </summary>
        public void MergeAssetIds(ICollection<string> assetIds)
        {
            assetIds.Add(this.LeftModelId);
            assetIds.Add(this.RightModelId);
        }
    }
}
