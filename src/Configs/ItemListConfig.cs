/*
 * Holds a list of config ids read from ConfigIds/ConfigId XML elements. The list is filled through
 * a write-only array property, exposed read-only, and stays null if the XML has no ConfigIds
 * element.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Configs
{
    public class ItemListConfig
    {
        [XmlIgnore]
        public IList<string> ConfigIds
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("ConfigIds")]
        [XmlArrayItem("ConfigId")]
        public string[] _ConfigIds
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.ConfigIds = new ReadOnlyCollection<string>(value); }
        }
        /***** END SERIALIZATION ONLY *****/
    }
}
