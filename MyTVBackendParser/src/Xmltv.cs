/*
 * Carries what XmltvParser returns: the validated channel and programme lists, kept in two fields
 * behind unchecked get/set properties.
 */
using System.Collections.Generic;
using MyTV.Backend.DataModel;

namespace MyTV.Backend.Parser
{
    public class Xmltv
    {
        private IEnumerable<DbChannel> channels;
        private IEnumerable<DbProgramme> programmes;

        /// <summary>
        /// The channels and programmes of one XMLTV guide.
        /// </summary>
        public IEnumerable<DbChannel> Channels
        {
            get => channels;
            set => channels = value;
        }

        public IEnumerable<DbProgramme> Programmes
        {
            get => programmes;
            set => programmes = value;
        }
    }
}
