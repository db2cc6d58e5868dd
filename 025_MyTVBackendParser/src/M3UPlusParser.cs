using System.Collections.Generic;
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
        /// Spelled with an upper-case "ID", unlike the other attribute keys, which are lower-case.
        /// </summary>
        private const string TvgId = "tvg-ID";
        private const string TvgName = "tvg-name";
        private const string TvgLogo = "tvg-logo";
        private const string GroupTitle = "group-title";

        private const string DefaultSectionName = "Ungrouped";
        private const string DefaultChannelId = "ext";
        /// <summary>
        /// Static readonly, so it is built once per type and shared by every parser instance.
        /// </summary>
        private static readonly HashSet<string> Identifiers;

        public M3UType M3UType { get; }
    }
}
