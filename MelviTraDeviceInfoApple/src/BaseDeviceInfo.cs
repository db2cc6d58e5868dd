/*
 * Reports the running Apple device's kind and platform from UIKit and Foundation, and builds a
 * client identifier from those values, the OS version and the app version of the injected app
 * info. Subclasses must supply an async step that appends extra device data to a shared string
 * builder.
 */
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.AppInfo;
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.ServiceModel.Core.Enums;
using Foundation;
using UIKit;

namespace MelviTra.DeviceInfo.Apple
{
    public abstract class BaseDeviceInfo : IDeviceInfo
    {
        private readonly IAppInfo appInfo;

        public DeviceType DeviceType
        {
            get 
            {
                // Only the phone and pad idioms are mapped; any other idiom falls to Unknown.
                switch(UIDevice.CurrentDevice.UserInterfaceIdiom)
                {
                    case UIUserInterfaceIdiom.Phone: return DeviceType.Phone;
                    case UIUserInterfaceIdiom.Pad: return DeviceType.Tablet;
                    default: return DeviceType.Unknown;
                }                
            }
        }

        public DevicePlatform DevicePlatform
        {
            get
            {
                // An iOS app running on a Mac reports macOS; every other case counts as iOS.
                if (NSProcessInfo.ProcessInfo.IsiOSApplicationOnMac)
                    return DevicePlatform.macOS;
                else
                    return DevicePlatform.iOS;
            }
        }

        public string ClientId
        {
            get 
            {
                // Fields are space-separated in the order platform, OS version, device type and
                // app version, with the enums printed by name.
                return $"{(DevicePlatform)} {UIDevice.CurrentDevice.SystemVersion} {(DeviceType)} {this.appInfo.AppVersion}";
            }
        }

        public bool HasNotch { get; }
            
        protected BaseDeviceInfo(IAppInfo appInfo)
        {
            this.appInfo = appInfo;
        }

        /// <summary>
        /// Implementations append to the caller's builder rather than returning text.
        /// </summary>
        protected abstract Task GetAdditionalDataAsync(StringBuilder stringBuilder, CancellationToken token = default(CancellationToken));
    }
}
