/*
 * Decides whether a parsed channel is kept.
 */
using MyTV.Backend.DataModel;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IXmltvChannelValidator
    {
        bool Validate(DbChannel channel);
    }
}
