// Stand-in for 010_MyTV's Setup (MvxIosSetup<App>): builds the IoC container, registers
// MvvmCross's services and the app's, creates App and starts it.
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using MyTV.Core;

namespace MyTV.Host
{
    public class HostSetup
    {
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

            iocProvider.RegisterSingleton<ILoggerFactory>(NullLoggerFactory.Instance);
            iocProvider.RegisterType(typeof(ILogger<>), typeof(Logger<>));
            iocProvider.RegisterSingleton<IMvxViewPresenter>(this.Presenter);
            iocProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
            iocProvider.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
            iocProvider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());

            var registry = new HostIoCRegistry(this.DataFolder);
            registry.RegisterCore(iocProvider);
            registry.RegisterNative(iocProvider);

            new App().Initialize();
            return iocProvider;
        }

        /// <summary>
        /// Runs the app start App registered: it shows the first screen.
        /// </summary>
        public Task StartAsync() => this.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
    }
}
