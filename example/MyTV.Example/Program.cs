using System;
using System.IO;
using System.Threading.Tasks;
using MyTV.Host;

namespace MyTV.Example
{
    /// <summary>
    /// Does the phone's part: sets the app up over a fresh data folder, starts it, and prints each
    /// screen the navigation shows.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var dataFolder = Path.Combine(Path.GetTempPath(), "MyTV.Example", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);

            var setup = new HostSetup(dataFolder);
            setup.Presenter.Shown += (sender, viewModel) => Console.WriteLine($"Screen: {viewModel.GetType().Name}");
            setup.Initialize();
            await setup.StartAsync();
        }
    }
}
