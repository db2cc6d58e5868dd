/*
 * Picks the playlist parser that handles a given M3UType.
 */
using MyTV.Backend.Enums;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IM3UParserResolver
    {
        IM3UParser Resolve(M3UType m3UType);
    }
}
