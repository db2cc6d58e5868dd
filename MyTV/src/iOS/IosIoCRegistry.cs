/*
 * Adds the iOS-specific implementations to the MvvmCross container. Setup calls this after the
 * shared RegisterCore. Most services are lazy singletons, built on the first resolve and then
 * reused. The two library services come from factories, and the mini player view and the visual
 * effect view are registered as types, so each resolve gives a new instance.
 */
using Acr.UserDialogs;
using MelviTra.AppInfo.iOS;
using MelviTra.Contracts.Core.ApplicationSettings;
using MelviTra.Contracts.Core.AppManager;
using MelviTra.Contracts.Core.AppUpdate;
using MelviTra.Contracts.Core.CalendarService;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.Contracts.Core.JobManager.Services;
using MelviTra.Contracts.Core.NotificationService;
using MelviTra.Contracts.Core.PushService;
using MelviTra.Contracts.Core.Synchronization;
using MelviTra.DeviceInfo.iOS;
using MelviTra.FileSystem.iOS;
using MelviTra.JobManager;
using MelviTra.JobManager.iOS;
using MelviTra.Player.iOS.MediaPlayer;
using MelviTra.PushService.iOS;
using MelviTra.RestService.iOS;
using MelviTra.ServiceModel.Core.Data;
using MvvmCross.IoC;
using MyTV.Core;
using MyTV.iOS.Configs;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;

namespace MyTV.iOS
{
    /// <summary>
    /// IOS io c registry.
    /// </summary>
    public class IosIoCRegistry : IoCRegistry
    {
        /// <summary>
        /// Registers the native.
        /// </summary>
        /// <param name="iocProvider">Ioc provider.</param>
        public override void RegisterNative(IMvxIoCProvider iocProvider)
        {
            // LazyConstructAndRegisterSingleton builds VlcPlayer on the first resolve of IPlayer
            // and resolves its constructor arguments from the container at that moment.
            iocProvider.LazyConstructAndRegisterSingleton<IPlayer, VlcPlayer>();
            iocProvider.LazyConstructAndRegisterSingleton<IAppInfo, AppInfo>();
            iocProvider.LazyConstructAndRegisterSingleton<IPushManager, PushManager>();
            iocProvider.LazyConstructAndRegisterSingleton<IPushServiceConfig, PushServiceConfig>();
            // Ties the file picker to the fixed UTI list in FilePickerConfig.
            iocProvider.LazyConstructAndRegisterSingleton<IFilePickerConfig, FilePickerConfig>();

            // Job manager
            iocProvider.LazyConstructAndRegisterSingleton<IRestartProvider, IosRestartProvider>();

            // Nuget dependencies
            iocProvider.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);
            // The factory runs on the first resolve, and the same FilePickerImplementation is
            // returned afterwards.
            iocProvider.RegisterSingleton<IFilePicker>(() => new FilePickerImplementation());

            // A new mini player view is built on every resolve.
            iocProvider.RegisterType(() => new MyTV.Apple.Views.Player.MyTVMiniPlayerView());
            iocProvider.RegisterType(typeof(IVisualEffectView), typeof(VisualEffectView));

            // The dark theme is resolved through ITheme. Its colors and Apply are only used once
            // some caller resolves it.
            iocProvider.LazyConstructAndRegisterSingleton<ITheme, DarkTheme>();
        }
    }
}
