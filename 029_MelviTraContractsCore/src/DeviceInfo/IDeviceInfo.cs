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
    }
}
