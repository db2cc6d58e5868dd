using MelviTra.ServiceModel.Core.Enums;

namespace MelviTra.Contracts.Core.AppInfo
{
    /// <summary>
    /// What the app knows of itself: its version, build and where it is installed.
    /// </summary>
    public interface IAppInfo
    {
        MelviTra.Contracts.Core.AppVersion.AppVersion Version { get; }
        string BuildNumber { get; }
        DevicePlatform OperatingSystem { get; }

        /// <summary>
        /// The folder the app runs from, which holds its bundled resources.
        /// </summary>
        string ApplicationPath { get; }
    }
}
