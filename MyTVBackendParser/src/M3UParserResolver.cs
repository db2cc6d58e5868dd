/*
 * Maps a playlist kind to one of the injected parsers.
 */
using System.Collections.Generic;
using System.Linq;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class M3UParserResolver : IM3UParserResolver
    {
        private readonly IEnumerable<IM3UParser> m3UParsers;

        public M3UParserResolver(IEnumerable<IM3UParser> m3UParsers)
        {
            this.m3UParsers = m3UParsers;
        }

        /// <summary>
        /// First throws when no parser has the type. With duplicates, the first in enumeration
        /// order wins.
        /// </summary>
        public IM3UParser Resolve(M3UType m3UType)
            => m3UParsers.First(p => p.M3UType == m3UType);
    }
}
