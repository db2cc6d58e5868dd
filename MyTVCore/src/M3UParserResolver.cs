/*
 * Concrete IM3UParserResolver with no fields or logic; its parameterless constructor does nothing.
 */
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Core
{
    public class M3UParserResolver : IM3UParserResolver
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public M3UParserResolver()
        {
        }
    }
}
