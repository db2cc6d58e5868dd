using System.Collections.Generic;
using System.Text.RegularExpressions;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class M3UTypeResolver : IM3UTypeResolver
    {
        private const int MaxLineToRead = 5;

        /// <summary>
        /// Static, so it is shared by all instances; Regex matching is safe across threads.
        /// </summary>
        private static readonly Regex PlusCleaner;
        private static readonly HashSet<string> Identifiers;
    }
}
