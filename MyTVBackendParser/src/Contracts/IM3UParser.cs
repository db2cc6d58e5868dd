/*
 * Parses a playlist stream into sections; M3UType names the playlist kind it handles.
 */
using System.Collections.Generic;
using System.IO;
using MyTV.Backend.Enums;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IM3UParser : IParser<Stream, IEnumerable<Section>>
    {
        M3UType M3UType { get; }
    }
}
