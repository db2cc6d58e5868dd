/*
 * Reads an extended M3U playlist whose #EXTINF lines carry quoted attributes and a title, and
 * files each following URL as a channel under its group-title. An #EXTINF line sets the pending
 * title and a fresh attribute map. The next non-comment line uses them to find or create the
 * group's section, adds the channel, then clears the title. A dictionary finds groups by name
 * while a list keeps them in order of first appearance, and both hold the same Section objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MoreLinq;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser
{
    public partial class M3UPlusParser : IM3UParser
    {
        private const string ExtM3U = "#EXTM3U";
        private const string ExtInf = "#EXTINF:";

        /// <summary>
        /// Matched case-insensitively through Identifiers, so "tvg-id" and "tvg-ID" are the same.
        /// </summary>
        private const string TvgId = "tvg-ID";
        private const string TvgName = "tvg-name";
        private const string TvgLogo = "tvg-logo";
        private const string GroupTitle = "group-title";

        private const string DefaultSectionName = "Ungrouped";
        /// <summary>
        /// IndexableName of every channel without a tvg-ID, so all such channels share it.
        /// </summary>
        private const string DefaultChannelId = "ext";
        /// <summary>
        /// Only these four attribute names are kept from an #EXTINF line; any other attribute is
        /// dropped.
        /// </summary>
        private static readonly HashSet<string> Identifiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            TvgId, TvgName, TvgLogo, GroupTitle
        };
        /// <summary>
        /// An attribute: a name, "=", and its value in double quotes.
        /// </summary>
        private static readonly Regex AttributeExtractor = new Regex("([\\w-]+)=\"([^\"]*)\"", RegexOptions.Compiled);

        public M3UType M3UType { get; } = M3UType.Plus;

        /// <summary>
        /// Reads a playlist whose #EXTINF lines carry tvg- and group-title attributes: channels are
        /// grouped by group-title ("Ungrouped" without one) in the order the groups first appear.
        /// A playlist whose first line is not #EXTM3U is refused.
        /// </summary>
        public async Task<IEnumerable<Section>> ParseAsync(Stream input, CancellationToken token = default)
        {
            var sections = new Dictionary<string, Section>();
            var ordered = new List<Section>();
            // Attributes of the last #EXTINF. It is null before the first one, but it is only read
            // once a title is pending.
            Dictionary<string, string> attributes = null;
            string title = null;

            // Disposing the StreamReader also closes input.
            using var reader = new StreamReader(input);
            var header = await reader.ReadLineAsync(token);

            // An empty stream, or a first line without #EXTM3U (case ignored), is refused.
            if (header == null || !header.Trim().StartsWith(ExtM3U, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException($"The playlist does not start with {ExtM3U}");

            string line;
            while ((line = await reader.ReadLineAsync(token)) != null)
            {
                line = line.Trim();

                if (line.StartsWith(ExtInf, StringComparison.OrdinalIgnoreCase))
                {
                    // The title follows the first comma outside the quoted attribute values.
                    var values = AttributeExtractor.Replace(line, string.Empty);
                    // With `#EXTINF:-1 tvg-name="A, B" group-title="News",BBC One`, both
                    // attributes are removed first. The comma inside "A, B" is gone, and the title
                    // is "BBC One".
                    var comma = values.IndexOf(',');
                    title = comma < 0 ? string.Empty : values.Substring(comma + 1);
                    // A new map for each #EXTINF, so attributes never carry over to the next
                    // entry.
                    attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    // A repeated name keeps its last value. Values are trimmed, and Value treats
                    // an empty one as missing.
                    AttributeExtractor.Matches(line)
                        .Where(m => Identifiers.Contains(m.Groups[1].Value))
                        .ForEach(m => attributes[m.Groups[1].Value] = m.Groups[2].Value.Trim());
                }
                else if (line.Length > 0 && !line.StartsWith("#") && title != null)
                {
                    // Keys compare by exact case, so "News" and "news" are two sections. An empty
                    // group-title also lands in "Ungrouped".
                    var sectionName = Value(attributes, GroupTitle) ?? DefaultSectionName;
                    if (!sections.TryGetValue(sectionName, out var section))
                    {
                        // Order is the group's position in first-appearance order, starting at 0.
                        section = new Section { Order = ordered.Count, Name = sectionName, Channels = new List<Channel>() };
                        sections.Add(sectionName, section);
                        ordered.Add(section);
                    }

                    // Name prefers tvg-name over the trimmed title. Order counts within the
                    // section only.
                    section.Channels.Add(new Channel
                    {
                        Order = section.Channels.Count,
                        Name = Value(attributes, TvgName) ?? title.Trim(),
                        NameRaw = title,
                        IndexableName = Value(attributes, TvgId) ?? DefaultChannelId,
                        Logo = Value(attributes, TvgLogo),
                        Url = line
                    });

                    // Only the title is cleared, so a second URL without a new #EXTINF is skipped.
                    title = null;
                }
            }

            // The list rather than the dictionary is returned, so groups keep their order of first
            // appearance.
            return ordered;
        }

        /// <summary>
        /// An attribute's value, or null when it is missing or empty.
        /// </summary>
        private static string Value(IDictionary<string, string> attributes, string name)
            => attributes.TryGetValue(name, out var value) && value.Length > 0 ? value : null;
    }
}
