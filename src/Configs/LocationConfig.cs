/*
 * Location scene config. On top of the props, places and camera views inherited from SceneConfig,
 * it adds the layout of a location: entertainment places, a queue of customer group places, an
 * exit, entrance and counter places, wall mesh names, ids of decor and equipment items, and fixed
 * positions for the clock, cash register, trash bin, closed sign and waiter start. Every member is
 * filled from XML, and the list members are write-only in XML form and read-only in code.
 * MergeAssetIds is inherited unchanged, so only prop model ids are gathered from this config.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using UnityEngine;

namespace Configs
{
    public class LocationConfig : SceneConfig
    {
        private IList<Vector3> entertainmentPositions;
        /// <summary>
        /// Backs CustomerQueue and stays null until the XML has a CustomerQueue element.
        /// </summary>
        private IList<CustomerGroupPlaceConfig> customerQueue;

        /// <summary>
        /// Stays null when the XML has no EntertainmentPlaces element, so callers must check it
        /// before counting.
        /// </summary>
        [XmlIgnore]
        public IList<LocationPlaceConfig> EntertainmentPlaces
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("EntertainmentPlaces")]
        [XmlArrayItem("LocationPlaceConfig")]
        public LocationPlaceConfig[] _EntertainmentPlaces
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.EntertainmentPlaces = new ReadOnlyCollection<LocationPlaceConfig>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        [XmlIgnore]
        public IList<CustomerGroupPlaceConfig> CustomerQueue
        {
            get
            {
                return this.customerQueue;
            }
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("CustomerQueue")]
        [XmlArrayItem("CustomerGroupPlaceConfig")]
        public CustomerGroupPlaceConfig[] _CustomerQueue
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            // Each queue entry is a CustomerGroupPlaceConfig holding its own SingleGroup and
            // DoubleGroup position lists.
            set { this.customerQueue = new ReadOnlyCollection<CustomerGroupPlaceConfig>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        public CustomerGroupPlaceConfig CustomerExit
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Single place configs like this one are plain settable properties read from child
        /// elements of the same name, and they stay null when that element is absent.
        /// </summary>
        public LocationPlaceConfig EntrancePlaceConfig
        {
            get;

            // Serialization only
            set;
        }

        public LocationPlaceConfig CounterPlaceConfig
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Wall mesh names are stored as plain strings; nothing here looks them up.
        /// </summary>
        public string BackWallMeshName
        {
            get;

            // Serialization only
            set;
        }

        public string LeftWallMeshName
        {
            get;

            // Serialization only
            set;
        }

        public string RightWallMeshName
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Ids of location items; MergeAssetIds gathers none of these, so their assets are not
        /// added to the caller's collection by this config.
        /// </summary>
        public string RugId
        {
            get;

            // Serialization only
            set;
        }

        public string CurtainId
        {
            get;

            // Serialization only
            set;
        }

        public string CounterId
        {
            get;

            // Serialization only
            set;
        }

        public string WallPictureId
        {
            get;

            // Serialization only
            set;
        }

        public string CeilingLightId
        {
            get;

            // Serialization only
            set;
        }

        public string TableLayoutId
        {
            get;

            // Serialization only
            set;
        }

        public string CashRegisterId
        {
            get;

            // Serialization only
            set;
        }

        public string TrashBinId
        {
            get;

            // Serialization only
            set;
        }

        public string ClockId
        {
            get;

            // Serialization only
            set;
        }

        public string SpecialFoodUpgradeId
        {
            get;

            // Serialization only
            set;
        }

        public string SpecialFoodId
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// These Vector3 positions are structs, so each is zero when its element is absent from the
        /// XML.
        /// </summary>
        public Vector3 ClockPosition
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 CashRegisterPosition
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 TrashBinPosition
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 ClosedSignPosition
        {
            get;

            // Serialization only
            set;
        }

        public Vector3 WaiterStartPosition
        {
            get;

            // Serialization only
            set;
        }
    }
}
