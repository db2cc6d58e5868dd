/*
 * Parses a full XMLTV guide in one forward pass over a single XmlReader shared by two parsers. The
 * channel parser reads channel elements until the first programme element, and the programme
 * parser continues from that position to the end.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class XmltvParser : IXmltvParser
    {
        private readonly IXmltvProgrammeParser programmeParser;
        private readonly IXmltvChannelParser channelParser;

        public XmltvParser(IXmltvProgrammeParser programmeParser, IXmltvChannelParser channelParser)
        {
            this.programmeParser = programmeParser;
            this.channelParser = channelParser;
        }

        public async Task<Xmltv> ParseAsync(Stream input, CancellationToken token = default)
        {
            // Async is needed for the parsers' ReadAsync and ReadFromAsync calls.
            // DtdProcessing.Ignore lets a guide with a DOCTYPE load without throwing.
            using var reader = XmlReader.Create(input, new XmlReaderSettings { Async = true, DtdProcessing = DtdProcessing.Ignore });
            return await ParseAsync(reader, token);
        }

        /// <summary>
        /// One pass over the guide: the channels come first, then the programmes from where the
        /// channel parser stopped.
        /// </summary>
        public async Task<Xmltv> ParseAsync(XmlReader reader, CancellationToken token = default)
        {
            // Must run first. The programme parser reads to the end, so swapping the calls would
            // leave no channels.
            var channels = await channelParser.ParseAsync(reader, token);
            var programmes = await programmeParser.ParseAsync(reader, token);

            return new Xmltv
            {
                Channels = channels,
                Programmes = programmes
            };
        }
    }
}
