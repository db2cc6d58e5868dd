/*
 * Starts the iOS app. The static entry point hands the process to UIKit and names AppDelegate as
 * the application delegate class. UIKit then drives the rest of startup through that delegate.
 */
using MelviTra.Contracts.Core.Device;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Ios.Core;
using MvvmCross.ViewModels;
using UIKit;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Analytics;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.Contracts.Core.Logger;
using MelviTra.Contracts.Core.Notifications;
using MelviTra.Contracts.Core.NoSql;
using MelviTra.Contracts.Core.PushService;
using MelviTra.Contracts.Core.RestService;
using MelviTra.DeviceInfo.iOS;
using MelviTra.FileSystem.iOS;
using MelviTra.Player.iOS;
using MelviTra.PushService.iOS;
using MelviTra.RestService.FlurlHttpClient;
using MelviTra.RestService.iOS;
using CoreGraphics;
using Foundation;

using MelviTra.AppInfo.iOS;
using MelviTra.Components.iOS.Constants;
using MelviTra.Contracts.Core.AppInfo;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.NotificationService.iOS;
using MelviTra.Player.WrappingMedia;
using MelviTra.PushService;
using DryIoc;
using MyTV.Apple;
using MyTV.App.Services;
using MyTV.Backend.Enums;
using MyTV.Boxxport;
using MyTV.Core.AppCenter.Services;
using MyTV.Core.Database.FreeIptv;
using MyTV.Core.ViewModels;
using MyTV.DataModel;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Repository;
using MyTV.Apple.Views;
using MyTV.ServiceModel;
using PlaylistType = MelviTra.JobManager.BackgroundJobs.PlaylistType;
using MvvmCross.Navigation;
using MelviTra.JobManager.BackgroundJobs;

namespace MyTV.Apple
{
    /// <summary>
    /// Holds only the process entry point and keeps no state.
    /// </summary>
    public class Application
    {
        // This is the main entry point of the application.
        static async Task Main(string[] args)
        {
            Task.Yield();
            // UIApplication.Main runs the main event loop and does not return while the app runs.
            // The null principal class name selects the default UIApplication class, and UIKit
            // creates the AppDelegate from the given type.
            UIApplication.Main(args, null, typeof(AppDelegate));
        }
    }
}
