using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class XmltvParser : IXmltvParser
    {
        private readonly IXmltvProgrammeParser programmeParser;
        private readonly IXmltvChannelParser channelParser;

        /// <summary>
        /// Stores both sub-parsers as given. Neither one is null-checked, and the argument order is
        /// programme first, then channel.
        /// </summary>
        public XmltvParser(IXmltvProgrammeParser programmeParser, IXmltvChannelParser channelParser)
        {
            this.programmeParser = programmeParser;
            this.channelParser = channelParser;
        }
    }
}
