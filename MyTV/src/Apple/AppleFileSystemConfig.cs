/*
 * Builds the file-system group identifier by putting "group." in front of the app's namespace
 * bundle identifier.
 */
using MelviTra.Contracts.Core.FileSystem;
using MyTV.Apple;

namespace MyTV.Apple
{
    public class AppleFileSystemConfig : IFileSystemConfig
    {
        public string GroupIdentifier { get; } = "group." + AppInfo.NamespaceBundleIdentifier;
    }
}
