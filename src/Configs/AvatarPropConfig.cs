/*
 * Describes a purchasable avatar prop with either one ModelId or a list in ModelIds, plus an icon
 * and prices. When gathering asset IDs, MergeAssetIds prefers ModelId and otherwise adds each
 * listed ID.
 */
using System.Collections.Generic;


namespace Configs
{
    public class AvatarPropConfig : IAssetContainer, IAvatarPropConfig, IIconConfig, IPricedItem
    {
        public AvatarPropConfig()
        {
            CoinPrice = 0;
            CrystalPrice = 0;
            IsHiddenUntilOwned = false;
        }

        public string ModelId { get; set; }

        /// <summary>
        /// The XML array is written through this setter and wrapped read-only into ModelIds; the
        /// getter throws, so code reads ModelIds instead.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("ModelIds")]
        [System.Xml.Serialization.XmlArrayItemAttribute("ModelId")]
        public string[] _ModelIds
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { ModelIds = new System.Collections.ObjectModel.ReadOnlyCollection<string>(value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IList<string> ModelIds { get; private set; }

        public string IconTextureId { get; set; }

        public int CoinPrice { get; set; }

        public int CrystalPrice { get; set; }

        public bool IsHiddenUntilOwned { get; set; }

        public void MergeAssetIds(ICollection<string> assetIds)
        {
            if (ModelId != null)
                assetIds.Add(ModelId);
            else
            {
                IList<string> avatarPropModelIds = ModelIds;
                // A missing list counts as zero entries; one entry or several, every entry is
                // added.
                int propCount = avatarPropModelIds == null ? 0 : avatarPropModelIds.Count;
                if (propCount == 1)
                    assetIds.Add(avatarPropModelIds[0]);
                else if (propCount > 0)
                    for (int index = 0; index < propCount; index++)
                        assetIds.Add(avatarPropModelIds[index]);
            }
        }
    }
}
