/*
 * Turns XMLTV programme elements into DbProgramme records, with start and stop times converted to
 * UTC, and keeps only the ones the injected validator accepts. Each programme element is read
 * whole into an XElement, then its channel, texts, icon and times are mapped. The validator judges
 * each record against one time taken at the start of the pass. The parser can open its own reader
 * on a stream or continue on a reader that another parser has already moved forward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using MyTV.Backend.DataModel;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class XmltvProgrammeParser : IXmltvProgrammeParser
    {
        private readonly IXmltvProgrammeValidator validator;

        public XmltvProgrammeParser(IXmltvProgrammeValidator validator)
        {
            this.validator = validator;
        }

        /// <summary>
        /// XMLTV times: "20240101120000 +0100", the offset and the seconds optional.
        /// </summary>
        private static readonly string[] DateFormats = { "yyyyMMddHHmmss zzz", "yyyyMMddHHmmss", "yyyyMMddHHmm zzz", "yyyyMMddHHmm" };

        public async Task<IEnumerable<DbProgramme>> ParseAsync(Stream input, CancellationToken token = default)
        {
            // Async is needed for the ReadAsync and ReadFromAsync calls. DtdProcessing.Ignore
            // skips a DOCTYPE instead of throwing.
            using var reader = XmlReader.Create(input, new XmlReaderSettings { Async = true, DtdProcessing = DtdProcessing.Ignore });
            return await ParseAsync(reader, token);
        }

        /// <summary>
        /// Reads the programme elements from where the reader stands to the end. Times become UTC;
        /// the programmes the validator rejects against the current time are left out.
        /// </summary>
        public async Task<IEnumerable<DbProgramme>> ParseAsync(XmlReader reader, CancellationToken token = default)
        {
            var programmes = new List<DbProgramme>();
            // Taken once, so every programme in a pass is judged against the same instant, in UTC
            // like the parsed times.
            var now = DateTime.UtcNow;

            while (!reader.EOF)
            {
                token.ThrowIfCancellationRequested();

                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "programme")
                {
                    // Reads the whole element and leaves the reader on the node after it.
                    var element = (XElement)await XNode.ReadFromAsync(reader, token);
                    // Kept so both its text and its lang attribute can be read.
                    var title = element.Element("title");
                    // A time of 12:00:00 at +0100 becomes 11:00 UTC, and a time without an offset
                    // is taken as UTC. A stop that is missing or unreadable becomes MinValue,
                    // which fails the validator's end-after-now test.
                    var programme = new DbProgramme
                    {
                        IndexableName = (string)element.Attribute("channel"),
                        Title = title?.Value.Trim(),
                        Subtitle = element.Element("sub-title")?.Value.Trim(),
                        Summary = element.Element("desc")?.Value.Trim(),
                        Language = (string)title?.Attribute("lang"),
                        Thumbnail = (string)element.Element("icon")?.Attribute("src"),
                        StartDate = ParseDate((string)element.Attribute("start")),
                        EndDate = ParseDate((string)element.Attribute("stop"))
                    };

                    if (validator.Validate(programme, now))
                        programmes.Add(programme);

                    // Skips ReadAsync, which would step past the node ReadFromAsync already landed
                    // on; that node may be the next programme.
                    continue;
                }

                // Any other node, including the tv root and channel elements, is stepped over one
                // at a time, and ReadAsync also moves into child nodes.
                await reader.ReadAsync();
            }

            return programmes;
        }

        /// <summary>
        /// A missing or unreadable time gives DateTime.MinValue, which the validator rejects.
        /// </summary>
        private static DateTime ParseDate(string value)
            => DateTimeOffset.TryParseExact(value?.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var date)
                ? date.UtcDateTime
                : DateTime.MinValue;
    }
}
