using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Configs
{
    /// <summary>
    /// Settings for one day. A missing element keeps the value set in the constructor, or the
    /// language default for the others.
    /// </summary>
    public class DayConfig : IAssetContainer
    {
        /// <summary>
        /// Declared defaults are no challenge, no star requirement and no feature.
        /// </summary>
        public DayConfig()
        {
            this.Challenge = null;
            this.StarPrerequisite = 0;
            this.Feature = DayFeature.None;
        }

        public string LocationId
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Extra assets to load for this day. This stays null if the XML has no AssetIds element,
        /// and MergeAssetIds allows for that.
        /// </summary>
        [XmlIgnore]
        public IList<string> AssetIds
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("AssetIds")]
        [XmlArrayItem("AssetId")]
        public string[] _AssetIds
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            // Read-only wrapper so the cached shared config cannot be changed. A null array from
            // the serializer makes this constructor throw.
            set { this.AssetIds = new ReadOnlyCollection<string>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        [XmlIgnore]
        public IList<string> CustomerIds
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("CustomerIds")]
        [XmlArrayItem("CustomerId")]
        public string[] _CustomerIds
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.CustomerIds = new ReadOnlyCollection<string>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        [XmlIgnore]
        public IList<string> FoodIds
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("FoodIds")]
        [XmlArrayItem("FoodId")]
        public string[] _FoodIds
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.FoodIds = new ReadOnlyCollection<string>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        /// <summary>
        /// Null if there is no challenge on this day
        /// </summary>
        public ChallengeConfig Challenge
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Null if there is no tutorial on this day
        /// </summary>
        public string TutorialTypeName
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Null if there is no cut scene associated with the start of the day
        /// </summary>
        public string StartedCutSceneTypeName
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Null if there is no cut scene associated with the completion of the day
        /// </summary>
        public string CompletedCutSceneTypeName
        {
            get;

            // Serialization only
            set;
        }

        public int Goal
        {
            get;

            // Serialization only
            set;
        }

        public int ExpertGoal
        {
            get;

            // Serialization only
            set;
        }

        public float CustomerAppearDelay
        {
            get;

            // Serialization only
            set;
        }

        public float CustomerCoupleAppearChance
        {
            get;

            // Serialization only
            set;
        }

        public float CustomerPatienceDelay
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// A float even though it holds a maximum count.
        /// </summary>
        public float CustomerGroupCountMax
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Zero means the day has no star requirement.
        /// </summary>
        public int StarPrerequisite
        {
            get;

            // Serialization only
            set;
        }

        public DayFeature Feature
        {
            get;

            // Serialization only
            set;
        }

        public string ForcedShopHintTypeName
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Adds only the listed AssetIds. The location, food and customers named here are not
        /// added.
        /// </summary>
        public void MergeAssetIds(ICollection<string> assetIds)
        {
            if (this.AssetIds != null)
            {
                int count = this.AssetIds.Count;
                for (int i = 0; i < count; i++)
                {
                    assetIds.Add(this.AssetIds[i]);
                }
            }
        }
    }
}
