/*
 * Table item config extending UpgradableItemConfig with the layout around a table: seat places and
 * waiter places as LocationPlaceConfig lists, food positions, collider boxes for the table and its
 * chairs, and single positions for money, a top item, effects and a creeper. The three lists are
 * write-only in XML form, read-only in code, and null when their elements are absent. The Vector3
 * members default to zero.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using UnityEngine;

namespace Configs
{
    public class TableConfig : UpgradableItemConfig
    {
        /// <summary>
        /// Seat coordinates stay as written in the XML; LocationPlaceConfig.Translate can return
        /// shifted copies without touching this list.
        /// </summary>
        [XmlIgnore]
        public IList<LocationPlaceConfig> SeatPlaces
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("SeatPlaces")]
        [XmlArrayItem("LocationPlaceConfig")]
        public LocationPlaceConfig[] _SeatPlaces
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.SeatPlaces = new ReadOnlyCollection<LocationPlaceConfig>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        [XmlIgnore]
        public IList<LocationPlaceConfig> WaiterPlaces
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("WaiterPlaces")]
        [XmlArrayItem("LocationPlaceConfig")]
        public LocationPlaceConfig[] _WaiterPlaces
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.WaiterPlaces = new ReadOnlyCollection<LocationPlaceConfig>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        [XmlIgnore]
        public IList<Vector3> FoodPositions
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("FoodPositions")]
        [XmlArrayItem("Vector3")]
        public Vector3[] _FoodPositions
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            // Food positions are plain vectors, unlike the seat and waiter places, which also
            // carry rotation, direction and target.
            set { this.FoodPositions = new ReadOnlyCollection<Vector3>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        public Vector3 ColliderCenter
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Table and chair colliders are each given as a separate center and size pair.
        /// </summary>
        public Vector3 ColliderSize
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 ChairColliderCenter
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 ChairColliderSize
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Single anchor points, each zero when absent from the XML.
        /// </summary>
        public Vector3 MoneyPosition
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 TopItemPosition
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 FxPosition
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 CreeperPosition
        {
            get;

            // Serialization only
            set;
        }
    }
}
