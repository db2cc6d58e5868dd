// Stand-in for MyTV's Setup (MvxIosSetup<App>): builds the IoC container, registers
// MvvmCross's services and the app's, creates App and starts it.
using System;
using System.IO;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.AppInfo;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using MyTV.Core;
using MyTV.Core.Contracts;
using Serilog;
using Serilog.Extensions.Logging;

namespace MyTV.Host
{
    public class HostSetup
    {
        private static bool crashesReported;

        public HostSetup(string dataFolder)
        {
            this.DataFolder = dataFolder;
        }

        /// <summary>
        /// Where the phone would keep the app's files.
        /// </summary>
        public string DataFolder { get; }

        public HostPresenter Presenter { get; } = new HostPresenter();

        public IMvxIoCProvider IoCProvider { get; private set; }

        /// <summary>
        /// Sets everything up, as Setup does before the app starts, and returns the container.
        /// </summary>
        public IMvxIoCProvider Initialize()
        {
            var iocProvider = new MvxIoCContainer();
            Mvx.IoCProvider = iocProvider;
            this.IoCProvider = iocProvider;
            Xamarin.Essentials.FileSystem.AppDataDirectory = this.DataFolder;

            // The app's log goes to trace.txt in its files folder, which the crash reporter and the
            // contact form send.
            iocProvider.RegisterSingleton<ILoggerFactory>(new SerilogLoggerFactory(
                new LoggerConfiguration().WriteTo.File(Path.Combine(this.DataFolder, "trace.txt")).CreateLogger(), dispose: true));
            iocProvider.RegisterType(typeof(ILogger<>), typeof(Logger<>));
            iocProvider.RegisterSingleton<IMvxViewPresenter>(this.Presenter);
            iocProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
            iocProvider.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
            iocProvider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());

            var registry = new HostIoCRegistry(this.DataFolder);
            registry.RegisterCore(iocProvider);
            registry.RegisterNative(iocProvider);
            // The device the app reads in its settings: the host's app platform, on an iPhone.
            Xamarin.Essentials.Device.RuntimePlatform = iocProvider.Resolve<IAppInfo>().OperatingSystem.ToString();
            Xamarin.Essentials.Device.Idiom = "Phone";

            new App().Initialize();
            ReportCrashes();
            return iocProvider;
        }

        /// <summary>
        /// An exception nothing caught is reported through the crash reporter of the app set up
        /// last, as the phone reports a crash.
        /// </summary>
        private static void ReportCrashes()
        {
            if (crashesReported)
            {
                return;
            }

            crashesReported = true;
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Report(e.ExceptionObject as Exception);
            TaskScheduler.UnobservedTaskException += (sender, e) =>
            {
                Report(e.Exception);
                e.SetObserved();
            };
        }

        private static void Report(Exception exception) =>
            Mvx.IoCProvider.Resolve<ICrashReporter>().ReportAsync("Unhandled exception", exception).GetAwaiter().GetResult();

        /// <summary>
        /// Runs the app start App registered: it shows the first screen.
        /// </summary>
        public Task StartAsync() => this.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
    }
}
