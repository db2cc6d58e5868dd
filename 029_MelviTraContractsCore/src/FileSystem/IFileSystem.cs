using MyTV.ServiceModel.Enums;

namespace MelviTra.Contracts.Core.FileSystem
{
    /// <summary>
    /// The app's files on the device: where they live and how much room is left.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// The folder that holds the app's own files, such as its database.
        /// </summary>
        string ApplicationFolder { get; }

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
    }
}
