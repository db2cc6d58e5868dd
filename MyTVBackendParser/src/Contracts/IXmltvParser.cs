/*
 * Parses a whole XMLTV guide into channels and programmes, from a stream or an open XmlReader.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IXmltvParser : IParser<Stream, Xmltv>
    {
        Task<Xmltv> ParseAsync(XmlReader reader, CancellationToken token = default);
    }
}
