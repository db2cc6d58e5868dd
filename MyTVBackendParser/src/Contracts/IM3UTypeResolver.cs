/*
 * Tells from a stream's opening lines which kind of playlist it holds.
 */
using System.IO;
using MyTV.Backend.Enums;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IM3UTypeResolver
    {
        bool TryResolve(Stream stream, out M3UType? m3UType);
    }
}
