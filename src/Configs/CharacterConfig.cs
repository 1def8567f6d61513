/*
 * Describes a character's appearance read from XML: main model, optional body and head textures, a
 * feature, props and animation IDs. The array properties can only be set, and they store read-only
 * lists that stay null when the XML omits them. MergeAssetIds gathers the asset IDs the character
 * needs: the main model, each texture that is set, then each prop's own IDs. PenguinCharacterSetup
 * builds the penguin from the same fields.
 */
using System.Collections.Generic;


namespace Configs
{
    public class CharacterConfig : IAssetContainer
    {
        public CharacterConfig()
        {
        }

        public string MainModelId { get; set; }

        public string BodyTextureId { get; set; }

        public string HeadTextureId { get; set; }

        public CharacterFeature Feature { get; set; }

        /// <summary>
        /// Each prop names a model and an optional parent under the main model; the getter throws,
        /// so code reads Props.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("Props")]
        [System.Xml.Serialization.XmlArrayItemAttribute("CharacterPropConfig")]
        public CharacterPropConfig[] _Props
        {
            get
            {
                throw new System.InvalidOperationException("Cannot retrieve property directly.");
            }
            set
            {
                Props = new System.Collections.ObjectModel.ReadOnlyCollection<CharacterPropConfig>(value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IList<CharacterPropConfig> Props { get; private set; }

        /// <summary>
        /// The clips added to the model's Animation component; read through AnimationIds.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("AnimationIds")]
        [System.Xml.Serialization.XmlArrayItemAttribute("AnimationId")]
        public string[] _AnimationIds
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { AnimationIds = new System.Collections.ObjectModel.ReadOnlyCollection<string>(value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IList<string> AnimationIds { get; private set; }

        public void MergeAssetIds(ICollection<string> assetIds)
        {
            // The main model ID is added even when null.
            assetIds.Add(MainModelId);
            if (BodyTextureId != null)
                assetIds.Add(BodyTextureId);
            if (HeadTextureId != null)
                assetIds.Add(HeadTextureId);
            IList<CharacterPropConfig> props = Props;
            if (props != null)
            {
                for (int i = 0; i < props.Count; i++)
                {
                    props[i].MergeAssetIds(assetIds);
                }
            }
        }
    }
}
