using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviTra.Contracts.Core.Zipper
{
    /// <summary>
    /// Packs files into zip archives.
    /// </summary>
    public interface IZipper
    {
        /// <summary>
        /// Writes one zip archive at destinationFile holding the given files, each under its own
        /// name.
        /// </summary>
        Task CreateZipFromFiles(IList<string> files, string destinationFile);

        /// <summary>
        /// The bytes of a zip archive holding the given text as its one entry.
        /// </summary>
        Task<byte[]> ZipFileContentsAsync(string contents);
    }
}
