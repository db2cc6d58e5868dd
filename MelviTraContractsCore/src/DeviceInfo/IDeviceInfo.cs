using MelviTra.ServiceModel.Core.Enums;

namespace MelviTra.Contracts.Core.DeviceInfo
{
    /// <summary>
    /// What the app knows of the device it runs on.
    /// </summary>
    public interface IDeviceInfo
    {
        /// <summary>
        /// The device's identifier for this app.
        /// </summary>
        string Id { get; }

        string Model { get; }

        /// <summary>
        /// The platform the device runs, which decides the player's platform-only parts.
        /// </summary>
        DevicePlatform Platform { get; }

        /// <summary>
        /// The file that goes, zipped, with each help desk request.
        /// </summary>
        string SourceCodePath { get; }
    }
}
