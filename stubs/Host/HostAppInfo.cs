// Stand-in for the phone's app info (MelviTraAppInfoApple's AppInfo, read from the bundle): this build's version,
// and the folder the host runs from.
using System;
using MelviTra.Contracts.Core.AppInfo;
using MelviTra.Contracts.Core.AppVersion;
using MelviTra.ServiceModel.Core.Enums;

namespace MyTV.Host
{
    public class HostAppInfo : IAppInfo
    {
        public AppVersion Version { get; } = new AppVersion("1.0.0");
        public string BuildNumber => "1";
        public DevicePlatform OperatingSystem => DevicePlatform.Ios;
        public string ApplicationPath => AppContext.BaseDirectory;
    }
}
