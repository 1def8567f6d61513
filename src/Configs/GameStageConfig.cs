using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Configs
{
    /// <summary>
    /// One stage, kept as an ordered list of day ids.
    /// </summary>
    public class GameStageConfig
    {
        public string Name
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// Built-in id (i.e. Resource config) of the header to use in calendar for the current stage
        /// </summary>
        public string CalendarHeader
        {
            get;

            // Serialization only
            set;
        }

        [XmlIgnore]
        public IList<string> DayIds
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("DayIds")]
        [XmlArrayItem("DayId")]
        public string[] _DayIds
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.DayIds = new ReadOnlyCollection<string>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        public string GetNextDayId(string dayId)
        {
            // Throws a NullReferenceException if the XML had no DayIds element.
            int index = this.DayIds.IndexOf(dayId);
            if (index == -1 || index == this.DayIds.Count - 1)
            {
                return null;
            }

            return this.DayIds[index + 1];
        }

        /// <summary>
        /// Gives the id before dayId. Returns null if dayId is the first entry or is not in the
        /// list.
        /// </summary>
        public string GetPrevDayId(string dayId)
        {
            int index = this.DayIds.IndexOf(dayId);
            if (index == -1 || index == 0)
            {
                return null;
            }

            return this.DayIds[index - 1];
        }
    }
}
