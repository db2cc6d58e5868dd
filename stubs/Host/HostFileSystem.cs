// Stand-in for the phone's file system (MelviTraFileSystem's AppleFileSystem): the app's files live under the
// host's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.FileSystem;
using MyTV.ServiceModel.Enums;

namespace MyTV.Host
{
    /// <summary>
    /// Maps the app's file calls onto System.IO under one data folder. Paths are joined to that
    /// folder, and settings and downloads go into subfolders that are created when first asked for.
    /// A missing file reads as empty bytes or an empty string, and a missing directory lists no
    /// files.
    /// </summary>
    public class HostFileSystem : IFileSystem
    {
        public HostFileSystem(string dataFolder)
        {
            this.ApplicationFolder = dataFolder;
        }

        public string ApplicationFolder { get; }

        public string BaseDirectory => this.ApplicationFolder;

        public IFileSystem Instance => this;

        public IDirectory Directory { get; } = new HostDirectory();

        public IFile File { get; } = new HostFile();

        public string GetFilePath(string fileName) => Path.Combine(this.BaseDirectory, fileName);

        public string CombinePath(params string[] paths) => Path.Combine(new[] { this.BaseDirectory }.Concat(paths).ToArray());

        public string GetSettingsFilePath(SettingType settingType) =>
            this.InFolder("Settings", $"{settingType}.html");

        public string GetDestinationFilePath(string url) =>
            this.InFolder("Downloads", Path.GetFileName(new Uri(url).LocalPath));

        public bool IsFilesystemAvailable(long? bytes) =>
            bytes == null || new DriveInfo(Path.GetFullPath(this.ApplicationFolder)).AvailableFreeSpace >= bytes;

        public async Task<byte[]> ReadFileAsBytesAsync(string path) =>
            System.IO.File.Exists(path) ? await System.IO.File.ReadAllBytesAsync(path) : Array.Empty<byte>();

        public async Task<string> ReadFileAsync(string path, CancellationToken token) =>
            System.IO.File.Exists(path) ? await System.IO.File.ReadAllTextAsync(path, token) : string.Empty;

        public Task<IList<string>> GetFilesAsync(string directory, string searchPattern) =>
            Task.FromResult<IList<string>>(System.IO.Directory.Exists(directory)
                ? System.IO.Directory.GetFiles(directory, searchPattern, new EnumerationOptions { MatchType = MatchType.Simple })
                : Array.Empty<string>());

        public Task<bool> IsFileExistsAsync(string path) => Task.FromResult(System.IO.File.Exists(path));

        public Task DeleteFileAsync(string path)
        {
            System.IO.File.Delete(path);
            return Task.CompletedTask;
        }

        private string InFolder(string folder, string fileName)
        {
            var path = Path.Combine(this.ApplicationFolder, folder);
            System.IO.Directory.CreateDirectory(path);
            return Path.Combine(path, fileName);
        }

        private class HostDirectory : IDirectory
        {
            public string[] GetFiles(string path) => System.IO.Directory.GetFiles(path);
            public string[] GetDirectories(string path) => System.IO.Directory.GetDirectories(path);
            public string[] GetFileSystemEntries(string path) => System.IO.Directory.GetFileSystemEntries(path);
            public bool Exists(string path) => System.IO.Directory.Exists(path);
            public void Create(string path) => System.IO.Directory.CreateDirectory(path);
        }

        private class HostFile : IFile
        {
            public Stream OpenRead(string path) => System.IO.File.OpenRead(path);
            public byte[] ReadAllBytes(string path) => System.IO.File.ReadAllBytes(path);
        }
    }
}
