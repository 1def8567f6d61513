/*
 * Upgrade level of a counter that adds a list of counter places, read from XML as an array and
 * exposed only as a read-only list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Configs
{
    public class CounterUpgradeConfig : UpgradeConfig
    {
        private IList<LocationPlaceConfig> counterPlaces;

        [XmlIgnore]
        public IList<LocationPlaceConfig> CounterPlaces
        {
            get
            {
                return this.counterPlaces;
            }
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("CounterPlaces")]
        [XmlArrayItem("LocationPlaceConfig")]
        public LocationPlaceConfig[] _CounterPlaces
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            // Wrapping the array read-only means callers of CounterPlaces cannot add or remove
            // places.
            set { counterPlaces = new ReadOnlyCollection<LocationPlaceConfig>(value); }
        }
        /***** END SERIALIZATION ONLY *****/
    }
}
