using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using MyTV.Backend.DataModel;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class XmltvChannelParser : IXmltvChannelParser
    {
        private readonly IXmltvChannelValidator validator;

        /// <summary>
        /// The validator is stored as given, with no null check made here.
        /// </summary>
        public XmltvChannelParser(IXmltvChannelValidator validator)
        {
            this.validator = validator;
        }

        public async Task<IEnumerable<DbChannel>> ParseAsync(Stream input, CancellationToken token = default)
        {
            using var reader = XmlReader.Create(input, new XmlReaderSettings { Async = true, DtdProcessing = DtdProcessing.Ignore });
            return await ParseAsync(reader, token);
        }

        /// <summary>
        /// Reads the channel elements up to the first programme, where the reader is left for the
        /// programme parser (XMLTV lists every channel before the programmes). A channel's id is
        /// its IndexableName, its first display-name its Name and its icon its Picon.
        /// </summary>
        public async Task<IEnumerable<DbChannel>> ParseAsync(XmlReader reader, CancellationToken token = default)
        {
            var channels = new List<DbChannel>();

            while (!reader.EOF)
            {
                token.ThrowIfCancellationRequested();

                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "programme")
                    break;

                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "channel")
                {
                    var element = (XElement)await XNode.ReadFromAsync(reader, token);
                    var channel = new DbChannel
                    {
                        IndexableName = (string)element.Attribute("id"),
                        Name = element.Elements("display-name").Select(e => e.Value.Trim()).FirstOrDefault(),
                        Picon = (string)element.Element("icon")?.Attribute("src")
                    };

                    if (validator.Validate(channel))
                        channels.Add(channel);

                    continue;
                }

                await reader.ReadAsync();
            }

            return channels;
        }
    }
}
