using System;
using System.IO;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.JobManager;
using MyTV.Backend.StandIn;
using MyTV.Host;
using MyTV.ServiceModel.Settings;

namespace MyTV.Tests
{
    /// <summary>
    /// Starts the app as the example does, over a fresh data folder, with the API root setting
    /// pointed at the backend stand-in.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        /// <summary>
        /// The backend stand-in, started once for all the tests on 127.0.0.1 at a free port.
        /// </summary>
        private static readonly Lazy<Task<string>> Backend = new Lazy<Task<string>>(StartBackendAsync);

        private AppHost(HostSetup setup)
        {
            this.Setup = setup;
        }

        public HostSetup Setup { get; }

        /// <summary>
        /// The backend stand-in's root address, such as http://127.0.0.1:41234.
        /// </summary>
        public static Task<string> BackendRootAsync() => Backend.Value;

        public static async Task<AppHost> StartAsync()
        {
            Settings.Instance.ApiRoot = await Backend.Value;
            var dataFolder = Path.Combine(Path.GetTempPath(), "MyTV.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
            var host = new AppHost(new HostSetup(dataFolder));
            host.Setup.Initialize();
            await host.Setup.StartAsync();
            return host;
        }

        public void Dispose()
        {
            // The scheduled jobs' timers would otherwise fire into the tests that follow.
            (this.Setup.IoCProvider.Resolve<IJobManager>() as IDisposable)?.Dispose();
            Directory.Delete(this.Setup.DataFolder, true);
        }

        private static async Task<string> StartBackendAsync()
        {
            var backend = await BackendApp.StartAsync(Path.Combine(Path.GetTempPath(), "MyTV.Tests", "Backend-" + Guid.NewGuid().ToString("N")));
            return BackendApp.RootOf(backend);
        }
    }
}
