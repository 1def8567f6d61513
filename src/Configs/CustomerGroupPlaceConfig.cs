/*
 * Holds two lists of positions read from XML, one under SingleGroup and one under DoubleGroup.
 * Each list is filled through a write-only array property and exposed read-only through its
 * getter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using UnityEngine;

namespace Configs
{
    public class CustomerGroupPlaceConfig
    {
        /// <summary>
        /// Both fields stay null until the XML contains the matching element, so readers of
        /// SingleGroup or DoubleGroup must allow for null.
        /// </summary>
        private IList<Vector3> singleGroup;
        private IList<Vector3> doubleGroup;

        [XmlIgnore]
        public IList<Vector3> SingleGroup
        {
            get
            {
                return this.singleGroup;
            }
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("SingleGroup")]
        [XmlArrayItem("Vector3")]
        public Vector3[] _SingleGroup
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            // Reading _SingleGroup throws, so code reads the wrapped field through SingleGroup,
            // and only a write fills it.
            set { singleGroup = new ReadOnlyCollection<Vector3>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        [XmlIgnore]
        public IList<Vector3> DoubleGroup
        {
            get
            {
                return this.doubleGroup;
            }
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("DoubleGroup")]
        [XmlArrayItem("Vector3")]
        public Vector3[] _DoubleGroup
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { doubleGroup = new ReadOnlyCollection<Vector3>(value); }
        }
        /***** END SERIALIZATION ONLY *****/
    }
}
