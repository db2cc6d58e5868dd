using System.Collections.Generic;
using MyTV.Core.Contracts;

namespace MyTV.Core
{
    public class FileExtensionOverride : IFileExtensionOverride
    {
        /// <summary>
        /// Get-only, so it can only be assigned in the constructor.
        /// </summary>
        public IDictionary<string, string> Extensions { get; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FileExtensionOverride()
        {
        }
    }
}
