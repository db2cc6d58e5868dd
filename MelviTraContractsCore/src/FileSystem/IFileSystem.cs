using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MyTV.ServiceModel.Enums;

namespace MelviTra.Contracts.Core.FileSystem
{
    /// <summary>
    /// The app's files on the device: where they live, how much room is left, and reading,
    /// listing and deleting them.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// The folder that holds the app's own files, such as its database.
        /// </summary>
        string ApplicationFolder { get; }

        /// <summary>
        /// The folder the app's loose files, such as its trace logs, are kept in.
        /// </summary>
        string BaseDirectory { get; }

        /// <summary>
        /// This file system, for the path helpers.
        /// </summary>
        IFileSystem Instance { get; }

        IDirectory Directory { get; }

        IFile File { get; }

        /// <summary>
        /// The full path of a file in BaseDirectory.
        /// </summary>
        string GetFilePath(string fileName);

        /// <summary>
        /// A path under BaseDirectory made of the given parts.
        /// </summary>
        string CombinePath(params string[] paths);

        /// <summary>
        /// Where the downloaded page of a setting, such as What's New, is kept.
        /// </summary>
        string GetSettingsFilePath(SettingType settingType);

        /// <summary>
        /// Where a download of the given URL is saved when the caller names no path.
        /// </summary>
        string GetDestinationFilePath(string url);

        /// <summary>
        /// True when the device has room for that many more bytes.
        /// </summary>
        bool IsFilesystemAvailable(long? bytes);

        /// <summary>
        /// The file's bytes; none when the file does not exist.
        /// </summary>
        Task<byte[]> ReadFileAsBytesAsync(string path);

        /// <summary>
        /// The file's text; empty when the file does not exist.
        /// </summary>
        Task<string> ReadFileAsync(string path, CancellationToken token);

        /// <summary>
        /// The files of a folder whose names match the pattern (* and ? as wildcards).
        /// </summary>
        Task<IList<string>> GetFilesAsync(string directory, string searchPattern);

        Task<bool> IsFileExistsAsync(string path);

        Task DeleteFileAsync(string path);
    }
}
