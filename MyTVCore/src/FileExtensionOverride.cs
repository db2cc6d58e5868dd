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
            this.Extensions = new Dictionary<string, string>();
        }

        /// <summary>
        /// The extension Extensions maps the value to, or the value itself when it has no mapping.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Override(string value)
        {
            return this.Extensions.TryGetValue(value, out var extension) ? extension : value;
        }
    }
}
