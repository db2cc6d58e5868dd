using System;
using System.IO;
using System.Threading.Tasks;
using MyTV.Host;

namespace MyTV.Tests
{
    /// <summary>
    /// Starts the app as the example does, over a fresh data folder.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        private AppHost(HostSetup setup)
        {
            this.Setup = setup;
        }

        public HostSetup Setup { get; }

        public static async Task<AppHost> StartAsync()
        {
            var dataFolder = Path.Combine(Path.GetTempPath(), "MyTV.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
            var host = new AppHost(new HostSetup(dataFolder));
            host.Setup.Initialize();
            await host.Setup.StartAsync();
            return host;
        }

        public void Dispose() => Directory.Delete(this.Setup.DataFolder, true);
    }
}
