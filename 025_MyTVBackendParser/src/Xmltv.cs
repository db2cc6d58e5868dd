using System.Collections.Generic;
using MyTV.Backend.DataModel;

namespace MyTV.Backend.Parser
{
    public class Xmltv
    {
        private IEnumerable<DbChannel> channels;
        private IEnumerable<DbProgramme> programmes;

        /// <summary>
        /// Both properties are write-only, and the assigned values sit in private fields that no
        /// getter exposes.
        /// </summary>
        public IEnumerable<DbChannel> Channels
        {
            set => channels = value;
        }

        public IEnumerable<DbProgramme> Programmes
        {
            set => programmes = value;
        }
    }
}
