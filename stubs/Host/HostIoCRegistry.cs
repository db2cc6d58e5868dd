// Stand-in for MyTV's IosIoCRegistry: registers the phone's services, as stand-ins, where
// the iOS registry registers the native ones.
using System.IO;
using Acr.UserDialogs;
using MelviTra.Contracts.Core.AppInfo;
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.Contracts.Core.Player;
using MelviTra.Contracts.Core.NotificationService;
using MelviTra.Contracts.Core.RestService;
using MvvmCross.IoC;
using MyTV.Apple;
using MyTV.ConfigurationService;
using MyTV.Core;
using MyTV.Core.Contracts;

namespace MyTV.Host
{
    /// <summary>
    /// Adds the host's own services after the core registrations. It points the service desk at a
    /// folder under the data folder, so help requests are written there on disk rather than sent
    /// anywhere.
    /// </summary>
    public class HostIoCRegistry : IoCRegistry
    {
        private readonly string dataFolder;

        public HostIoCRegistry(string dataFolder)
        {
            this.dataFolder = dataFolder;
        }

        public override void RegisterNative(IMvxIoCProvider iocProvider)
        {
            // The app's configuration: the help desk is the stand-in server, which files the
            // requests under the data folder.
            ServiceDesk.ServiceDeskDefaultId = "MYTV";
            ServiceDesk.ServiceDeskUrl = Path.Combine(this.dataFolder, "ServiceDesk");
            ServiceDesk.ServiceDeskUsername = "mytv-app";
            ServiceDesk.ServiceDeskPassword = "stand-in";
            ServiceDesk.TechnicalSupportRequestTypeId = "1";

            iocProvider.LazyConstructAndRegisterSingleton<IAppInfo, HostAppInfo>();
            iocProvider.RegisterSingleton<IFileSystem>(() => new HostFileSystem(this.dataFolder));
            iocProvider.RegisterSingleton<IDeviceInfo>(() => new HostDeviceInfo(this.dataFolder));
            iocProvider.LazyConstructAndRegisterSingleton<IAppConfig, AppConfig>();
            iocProvider.LazyConstructAndRegisterSingleton<IRateReviewer, HostRateReviewer>();

            // Job manager
            iocProvider.LazyConstructAndRegisterSingleton<IJobManager, HostJobManager>();
            // Player: one LibVLC player plays for IPlayer and IPlayerManager.
            iocProvider.RegisterSingleton<IPlayer>(() => iocProvider.Resolve<IPlayerManager>());
            iocProvider.LazyConstructAndRegisterSingleton<IPlayerConfig, HostPlayerConfig>();
            iocProvider.LazyConstructAndRegisterSingleton<IPlayerVideoView, HostPlayerVideoView>();
            // Background downloads
            iocProvider.LazyConstructAndRegisterSingleton<IBackgroundDownloadManager, HostBackgroundDownloadManager>();
            iocProvider.LazyConstructAndRegisterSingleton<IScheduleBackgroundDownloadManager, HostScheduleBackgroundDownloadManager>();
            iocProvider.LazyConstructAndRegisterSingleton<INotificationService, HostNotificationService>();

            // Nuget dependencies
            iocProvider.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);
        }
    }
}
