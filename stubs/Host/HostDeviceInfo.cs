// Stand-in for the phone's device info (MelviTraDeviceInfoApple's BaseDeviceInfo): this machine, with an identifier
// kept in the data folder so it stays the same across starts.
using System;
using System.IO;
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.ServiceModel.Core.Enums;

namespace MyTV.Host
{
    public class HostDeviceInfo : IDeviceInfo
    {
        public HostDeviceInfo(string dataFolder)
        {
            var idFile = Path.Combine(dataFolder, "device-id");
            if (!File.Exists(idFile))
            {
                File.WriteAllText(idFile, Guid.NewGuid().ToString());
            }

            this.Id = File.ReadAllText(idFile);
            this.SourceCodePath = Path.Combine(dataFolder, "trace.txt");
        }

        public string Id { get; }
        public string Model => Environment.MachineName;

        // This machine plays through Debian's libvlc, not the iPhone's VLCKit, so the player's
        // iOS-only parts stay off.
        public DevicePlatform Platform => DevicePlatform.Unknown;

        // A help desk request carries the app's trace log, the one the crash reporter sends.
        public string SourceCodePath { get; }
    }
}
