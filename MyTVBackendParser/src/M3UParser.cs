/*
 * Reads a plain M3U playlist line by line and groups its channels into sections opened by
 * decorated #EXTINF titles. Each #EXTINF line sets a pending title and whether that title is a
 * section marker. The next non-comment line is its URL: a marker's URL is dropped, any other adds
 * a channel to the current section, and then the pending state is cleared. Channels before any
 * marker fall into an "Unnamed" section created on first need, and sections and channels are
 * numbered from 0 as they are added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser
{
    public partial class M3UParser : IM3UParser
    {
        private const string TagExtM3U = "#EXTM3U";
        private const string TagExtInf = "#EXTINF:";
        private const string TagSectionA = "-";
        /// <summary>
        /// Builds "- - - ", three dash-space pairs ending in a space.
        /// </summary>
        private static readonly string TagSectionMultiA = string.Concat(Enumerable.Repeat($"{TagSectionA} ", 3));
        private const string TagSectionB = "#";
        private static readonly string TagSectionMultiB = new string(TagSectionB[0], 4);
        private const string TagSectionC = "@";
        private static readonly string TagSectionMultiC = new string(TagSectionC[0], 6);
        private const string TagSectionD = "=";
        private static readonly string TagSectionMultiD = new string(TagSectionD[0], 6);
        private const string TagSectionE = "+";
        private static readonly string TagSectionMultiE = new string(TagSectionE[0], 3);
        private const string TagSectionF = "- ;";
        /// <summary>
        /// Builds "- ;- ;- ;", and its trim set is '-', ' ' and ';'.
        /// </summary>
        private static readonly string TagSectionMultiF = string.Concat(Enumerable.Repeat(TagSectionF, 3));
        private const string TagSectionG = "*";
        private static readonly string TagSectionMultiG = new string(TagSectionG[0], 5);
        /// <summary>
        /// Name for the leading section and for any marker whose name trims to nothing.
        /// </summary>
        private const string TagSectionUnnamed = "Unnamed";

        /// <summary>
        /// Each marker with the characters it is trimmed of to leave the section's name.
        /// </summary>
        private static readonly (string Marker, char[] Trim)[] SectionMarkers =
        {
            (TagSectionMultiA, TagSectionA.ToCharArray()),
            (TagSectionMultiB, TagSectionB.ToCharArray()),
            (TagSectionMultiC, TagSectionC.ToCharArray()),
            (TagSectionMultiD, TagSectionD.ToCharArray()),
            (TagSectionMultiE, TagSectionE.ToCharArray()),
            (TagSectionMultiF, TagSectionF.ToCharArray()),
            (TagSectionMultiG, TagSectionG.ToCharArray()),
        };

        public M3UType M3UType { get; }

        /// <summary>
        /// Reads a playlist without attributes: an #EXTINF title that starts with a marker
        /// ("- - - News - - -", "#### News ####" ...) opens a section, whose own URL line is
        /// skipped; the channels before the first marker go to "Unnamed". A playlist whose first
        /// line is not #EXTM3U is refused.
        /// </summary>
        public async Task<IEnumerable<Section>> ParseAsync(Stream input, CancellationToken token = default)
        {
            var sections = new List<Section>();
            // The section that new channels go to. It is null until a marker or the first channel
            // appears and never becomes null again.
            Section section = null;
            // Title of the last #EXTINF not yet matched to a URL. While it is null, URL lines are
            // ignored.
            string title = null;
            // Whether the pending #EXTINF was a section marker.
            var isSection = false;

            // Disposing the StreamReader also closes input.
            using var reader = new StreamReader(input);
            var header = await reader.ReadLineAsync(token);

            // Leading whitespace and case are ignored, so " #extm3u" passes. An empty stream gives
            // null and is refused too.
            if (header == null || !header.Trim().StartsWith(TagExtM3U, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException($"The playlist does not start with {TagExtM3U}");

            string line;
            while ((line = await reader.ReadLineAsync(token)) != null)
            {
                line = line.Trim();

                if (line.StartsWith(TagExtInf, StringComparison.OrdinalIgnoreCase))
                {
                    var comma = line.IndexOf(',');
                    // Everything after the first comma becomes the title: "#EXTINF:-1,BBC One"
                    // gives "BBC One". A line without a comma gives an empty title that still
                    // waits for a URL.
                    title = comma < 0 ? string.Empty : line.Substring(comma + 1);
                    // Markers are tried in array order, with the title's leading spaces ignored.
                    // When none matches, the result is the default tuple, whose Marker is null.
                    var marker = SectionMarkers.FirstOrDefault(m => title.TrimStart().StartsWith(m.Marker, StringComparison.Ordinal));
                    isSection = marker.Marker != null;

                    if (isSection)
                    {
                        // Every copy of the marker is removed, then its characters and spaces are
                        // trimmed from both ends. "- - - News - - -" becomes "News - - -" and then
                        // "News"; "######" loses "####" and trims to empty, so it is named
                        // "Unnamed".
                        var name = title.Replace(marker.Marker, string.Empty).Trim(marker.Trim.Append(' ').ToArray());
                        // A new section takes over even when the previous one got no channels, so
                        // empty sections stay in the result.
                        section = new Section
                        {
                            Order = sections.Count,
                            Name = name.Length == 0 ? TagSectionUnnamed : name,
                            Channels = new List<Channel>()
                        };
                        sections.Add(section);
                    }
                }
                else if (line.Length > 0 && !line.StartsWith("#") && title != null)
                {
                    // The URL right after a marker belongs to the marker, so no channel is added
                    // for it.
                    if (!isSection)
                    {
                        // Only reached before any marker, since a marker always leaves section
                        // set.
                        if (section == null)
                        {
                            section = new Section { Order = sections.Count, Name = TagSectionUnnamed, Channels = new List<Channel>() };
                            sections.Add(section);
                        }

                        var name = title.Trim();
                        // IndexableName is the lower-cased name with all whitespace removed, so
                        // "BBC One HD" becomes "bbconehd". NameRaw keeps the untrimmed title.
                        section.Channels.Add(new Channel
                        {
                            Order = section.Channels.Count,
                            Name = name,
                            NameRaw = title,
                            IndexableName = string.Concat(name.ToLowerInvariant().Where(c => !char.IsWhiteSpace(c))),
                            Url = line
                        });
                    }

                    // Each #EXTINF serves one URL. "#" lines in between leave the pending title in
                    // place, and a second URL without a new #EXTINF is ignored.
                    title = null;
                    isSection = false;
                }
            }

            return sections;
        }
    }
}
