using System;
using System.IO;
using System.Threading.Tasks;
using MyTV.Host;
using MyTV.ServiceModel.Settings;
using MyTV.Backend.StandIn;

namespace MyTV.Example
{
    /// <summary>
    /// Does the phone's part: starts the backend stand-in on 127.0.0.1 at a free port and points
    /// the API root setting at it, sets the app up over a fresh data folder, starts it, and prints
    /// each screen the navigation shows.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var dataFolder = Path.Combine(Path.GetTempPath(), "MyTV.Example", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);

            await using var backend = await BackendApp.StartAsync(Path.Combine(dataFolder, "Backend"));
            Settings.Instance.ApiRoot = BackendApp.RootOf(backend);
            Console.WriteLine($"Backend: {Settings.Instance.ApiRoot}");

            var setup = new HostSetup(dataFolder);
            setup.Presenter.Shown += (sender, viewModel) => Console.WriteLine($"Screen: {viewModel.GetType().Name}");
            setup.Initialize();
            await setup.StartAsync();
        }
    }
}
