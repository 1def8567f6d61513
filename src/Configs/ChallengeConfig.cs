/*
 * Describes a challenge: its type name, icon, description, optional hint, reward ID and a list of
 * arguments read from XML.
 */
using System.Collections.Generic;


namespace Configs
{
    public class ChallengeConfig
    {
        public ChallengeConfig()
        {
            Hint = null;
        }

        public string TypeName { get; set; }

        public string IconTextureId { get; set; }

        public string Description { get; set; }

        public string Hint { get; set; }

        public string RewardId { get; set; }

        /// <summary>
        /// Each Args item may be a string, float, int, CharacterFeature, FoodFeature or Vector3, in
        /// an element named after its type. The setter wraps the array read-only; Args stays null
        /// when the XML has none.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("Args")]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(string))]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(float))]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(int))]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(CharacterFeature))]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(FoodFeature))]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(UnityEngine.Vector3))]
        public object[] _Args
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { Args = new System.Collections.ObjectModel.ReadOnlyCollection<object>(value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IList<object> Args { get; private set; }
    }
}
