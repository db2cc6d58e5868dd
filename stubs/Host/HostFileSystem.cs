// Stand-in for the phone's file system (012's AppleFileSystem): the app's files live under the
// host's data folder.
using System;
using System.IO;
using MelviTra.Contracts.Core.FileSystem;
using MyTV.ServiceModel.Enums;

namespace MyTV.Host
{
    public class HostFileSystem : IFileSystem
    {
        public HostFileSystem(string dataFolder)
        {
            this.ApplicationFolder = dataFolder;
        }

        public string ApplicationFolder { get; }

        public string GetSettingsFilePath(SettingType settingType) =>
            this.InFolder("Settings", $"{settingType}.html");

        public string GetDestinationFilePath(string url) =>
            this.InFolder("Downloads", Path.GetFileName(new Uri(url).LocalPath));

        public bool IsFilesystemAvailable(long? bytes) =>
            bytes == null || new DriveInfo(Path.GetFullPath(this.ApplicationFolder)).AvailableFreeSpace >= bytes;

        private string InFolder(string folder, string fileName)
        {
            var path = Path.Combine(this.ApplicationFolder, folder);
            Directory.CreateDirectory(path);
            return Path.Combine(path, fileName);
        }
    }
}
