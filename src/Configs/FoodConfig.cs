/*
 * Food entry read from XML: a model id, the texture id and rectangle used for its order image, a
 * feature value and an integer price.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Configs
{
    public class FoodConfig : IAssetContainer
    {
        public FoodConfig()
        {
        }

        public string ModelId
        {
            get;

            // Serialization only
            set;
        }

        public string OrderTextureId
        {
            get;

            // Serialization only
            set;
        }

        public Rect OrderTextureRect
        {
            get;

            // Serialization only
            set;
        }

        public FoodFeature Feature
        {
            get;

            // Serialization only
            set;
        }

        public int Price
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Adds both the model id and the order texture id without a null check, so gathering a
        /// food's assets adds two entries.
        /// </summary>
        public void MergeAssetIds(ICollection<string> assetIds)
        {
            assetIds.Add(this.ModelId);
            assetIds.Add(this.OrderTextureId);
        }
    }
}
