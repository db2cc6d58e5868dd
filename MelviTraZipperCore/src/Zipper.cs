/*
 * Builds zip archives with SharpZipLib, either from a list of files into a file on disk or from a
 * string into a byte array held in memory. Sources are listed and read through the injected file
 * system, while archives and copied files are written with FileStream directly. The private
 * helpers walk a folder tree, one adding every file under a root to an open zip stream and the
 * other copying a tree to a new location.
 */
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.Contracts.Core.Zipper;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace MelviTra.Zipper.Core
{
    public class Zipper : IZipper
    {
        private readonly IFileSystem fileSystem;
        private readonly ILogger<Zipper> logger;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Zipper(IFileSystem fileSystem, ILogger<Zipper> logger)
        {
            this.fileSystem = fileSystem;
            this.logger = logger;
        }

        /// <summary>
        /// Each file goes into the archive under its own name, without its folders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task CreateZipFromFiles(IList<string> files, string destinationFile)
        {
            // The parent folder must exist before the FileStream opens, and FileMode.Create
            // replaces any existing archive.
            fileSystem.Directory.Create(Path.GetDirectoryName(destinationFile));
            using (ZipOutputStream zipStream = new ZipOutputStream(new FileStream(destinationFile, FileMode.Create, FileAccess.Write)))
            {
                // One buffer is reused for every entry's copy.
                byte[] buffer = new byte[4096];
                foreach (string filename in files)
                {
                    // Dropping folders means a/x.txt and b/x.txt both become entries named x.txt.
                    zipStream.PutNextEntry(new ZipEntry(ZipEntry.CleanName(Path.GetFileName(filename))));
                    using (Stream fileStream = fileSystem.File.OpenRead(filename))
                    {
                        StreamUtils.Copy(fileStream, zipStream, buffer);
                    }
                    // Each entry is closed before the next PutNextEntry starts a new one.
                    zipStream.CloseEntry();
                }
            }

            logger.LogDebug($"Zipped {files.Count} files into {destinationFile}");
            // The work runs synchronously, so the returned task has already completed.
            return Task.CompletedTask;
        }

        /// <summary>
        /// The text goes into the archive as one entry, contents.txt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<byte[]> ZipFileContentsAsync(string contents)
        {
            var archive = new MemoryStream();
            using (ZipOutputStream zipStream = new ZipOutputStream(archive))
            {
                zipStream.PutNextEntry(new ZipEntry("contents.txt"));
                // The text is stored as UTF-8; a null string throws here.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(contents);
                zipStream.Write(bytes, 0, bytes.Length);
                zipStream.CloseEntry();
            }

            // Counts characters, not bytes: "é" is 1 character but 2 UTF-8 bytes.
            logger.LogDebug($"Zipped {contents.Length} characters");
            // ToArray runs after the zip stream is disposed, so the central directory has been
            // written; MemoryStream.ToArray still works on a closed stream.
            return Task.FromResult(archive.ToArray());
        }

        /// <summary>
        /// Recursively adds every file under path, cutting the first folderOffset characters to
        /// make entry names relative: with root "C:\data\" (offset 8), "C:\data\sub\a.txt" becomes
        /// "sub\a.txt", then "sub/a.txt".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset)
        {
            string[] files = fileSystem.Directory.GetFiles(path);

            foreach (string filename in files)
            {
                FileInfo fi = new FileInfo(filename);
                string entryName = filename.Substring(folderOffset); // Makes the name in zip based on the folder
                entryName = ZipEntry.CleanName(entryName); // Removes drive from name and fixes slash direction
                ZipEntry newEntry = new ZipEntry(entryName)
                {
                    DateTime = fi.LastWriteTime, // Note the zip format stores 2 second granularity
                    Size = fi.Length
                };

                zipStream.PutNextEntry(newEntry);

                // A fresh buffer is allocated for each file.
                byte[] buffer = new byte[4096];
                using (Stream fileStream = fileSystem.File.OpenRead(filename))
                {
                    StreamUtils.Copy(fileStream, zipStream, buffer);
                }
                zipStream.CloseEntry();
            }

            // Files at this level go in first, then each subfolder is handled depth-first with the
            // same offset.
            string[] folders = fileSystem.Directory.GetDirectories(path);
            foreach (string folder in folders)
            {
                CompressFolder(folder, zipStream, folderOffset);
            }
        }

        /// <summary>
        /// Mirrors the source tree under dest, creating each subfolder before recursing into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void CopyDirectory(string source, string dest)
        {
            string[] entries = fileSystem.Directory.GetFileSystemEntries(source);
            foreach (string entry in entries)
            {
                string fileName = Path.GetFileName(entry);
                string destPath = Path.Combine(dest, fileName);
                if (fileSystem.Directory.Exists(entry))
                {
                    fileSystem.Directory.Create(destPath);
                    CopyDirectory(entry, destPath);
                    continue; // Skip the rest of the loop, continue with the next entry
                }

                // The whole file is read into memory, then written to destPath, replacing any
                // existing file.
                byte[] bytes = fileSystem.File.ReadAllBytes(entry);
                using (FileStream destinationStream = new FileStream(destPath, FileMode.Create, FileAccess.Write))
                {
                    await destinationStream.WriteAsync(bytes, 0, bytes.Length);
                }
            }
        }
    }
}
