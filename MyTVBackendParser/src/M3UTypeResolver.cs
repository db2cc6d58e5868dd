using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class M3UTypeResolver : IM3UTypeResolver
    {
        private const int MaxLineToRead = 5;
        private const string ExtM3U = "#EXTM3U";

        /// <summary>
        /// Static, so it is shared by all instances; Regex matching is safe across threads.
        /// Drops the quoted attribute values and the title after the comma, so only the attribute
        /// names stay.
        /// </summary>
        private static readonly Regex PlusCleaner = new Regex("\"[^\"]*\"|,.*$", RegexOptions.Compiled);
        private static readonly HashSet<string> Identifiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "tvg-id", "tvg-name", "tvg-logo", "group-title"
        };

        /// <summary>
        /// A playlist is known by its #EXTM3U first line; it is Plus when one of its first lines
        /// carries a tvg- or group-title attribute, else Legacy. A seekable stream is rewound for
        /// the parser.
        /// </summary>
        public bool TryResolve(Stream stream, out M3UType? m3UType)
        {
            m3UType = null;
            var lines = new List<string>();

            using (var reader = new StreamReader(stream, leaveOpen: true))
            {
                string line;
                while (lines.Count < MaxLineToRead && (line = reader.ReadLine()) != null)
                    lines.Add(line.Trim());
            }

            if (stream.CanSeek)
                stream.Position = 0;

            if (lines.Count == 0 || !lines[0].StartsWith(ExtM3U, StringComparison.OrdinalIgnoreCase))
                return false;

            var isPlus = lines
                .SelectMany(l => PlusCleaner.Replace(l, string.Empty).Split(new[] { ' ', '=', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Any(Identifiers.Contains);

            m3UType = isPlus ? M3UType.Plus : M3UType.Legacy;
            return true;
        }
    }
}
