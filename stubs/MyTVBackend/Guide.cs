// Part of the MyTV backend stand-in: the programme guide, read from the XMLTV file Data/guide.xml
// with MyTVBackendParser's XMLTV parser. The file holds one day; the guide replays it on today and tomorrow
// (UTC), so that its programmes stay current.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.StandIn
{
    public class Guide
    {
        private const string ClockFormat = "yyyyMMddHHmmss";
        private readonly IXmltvParser parser;
        private readonly BackendData data;

        public Guide(IXmltvParser parser, BackendData data)
        {
            this.parser = parser;
            this.data = data;
        }

        /// <summary>
        /// The programmes of the channels asked for that overlap [start, end), by channel; a
        /// channel with none has an empty array.
        /// </summary>
        public async Task<Dictionary<string, Programme[]>> ProgrammesAsync(IEnumerable<string> channels, DateTime start, DateTime? end, CancellationToken token)
        {
            var guide = await this.ParseAsync(token);
            return channels.Distinct().ToDictionary(
                channel => channel,
                channel => guide.Where(p => p.IndexableName == channel && p.EndDate > start && (end == null || p.StartDate < end))
                                .OrderBy(p => p.StartDate)
                                .ToArray());
        }

        private async Task<List<Programme>> ParseAsync(CancellationToken token)
        {
            var template = XDocument.Load(this.data.GuidePath);
            var programmes = template.Root.Elements("programme").ToList();
            var templateDay = programmes.Min(p => DateTime.ParseExact(((string)p.Attribute("start")).Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture));
            var shift = (DateTime.UtcNow.Date - templateDay).Days;

            var replayed = new XElement(template.Root.Name, template.Root.Attributes(), template.Root.Elements("channel"));
            foreach (var days in new[] { shift, shift + 1 })
            {
                foreach (var programme in programmes)
                {
                    var copy = new XElement(programme);
                    Shift(copy.Attribute("start"), days);
                    Shift(copy.Attribute("stop"), days);
                    replayed.Add(copy);
                }
            }

            using var stream = new MemoryStream();
            new XDocument(replayed).Save(stream);
            stream.Position = 0;
            var xmltv = await this.parser.ParseAsync(stream, token);
            return xmltv.Programmes.Select(p => new Programme
            {
                IndexableName = p.IndexableName,
                Title = p.Title,
                Subtitle = p.Subtitle,
                Summary = p.Summary,
                Language = p.Language,
                StartDate = DateTime.SpecifyKind(p.StartDate, DateTimeKind.Utc),
                EndDate = DateTime.SpecifyKind(p.EndDate, DateTimeKind.Utc),
                Thumbnail = p.Thumbnail
            }).ToList();
        }

        /// <summary>
        /// Moves an XMLTV time ("20240101120000 +0000") by whole days, keeping its offset.
        /// </summary>
        private static void Shift(XAttribute time, int days)
        {
            var clock = DateTime.ParseExact(time.Value.Substring(0, ClockFormat.Length), ClockFormat, CultureInfo.InvariantCulture);
            time.Value = clock.AddDays(days).ToString(ClockFormat, CultureInfo.InvariantCulture) + time.Value.Substring(ClockFormat.Length);
        }
    }
}
