/*
 * Parses XMLTV channels from a stream, or from an XmlReader that another parser also moves
 * through.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using MyTV.Backend.DataModel;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IXmltvChannelParser : IParser<Stream, IEnumerable<DbChannel>>
    {
        Task<IEnumerable<DbChannel>> ParseAsync(XmlReader reader, CancellationToken token = default);
    }
}
