using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MyTV.Host;
using MyTV.ServiceModel.Settings;
using MyTV.Backend.StandIn;

namespace MyTV.Example
{
    /// <summary>
    /// Does the phone's part: starts the backend stand-in on 127.0.0.1 at a free port, sets the
    /// app up over a fresh data folder, points the API root setting at the backend, starts the
    /// app, and prints each screen the navigation shows.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var dataFolder = Path.Combine(Path.GetTempPath(), "MyTV.Example", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);

            await using var backend = await BackendApp.StartAsync(Path.Combine(dataFolder, "Backend"));

            var setup = new HostSetup(dataFolder);
            setup.Presenter.Shown += (sender, viewModel) => Console.WriteLine($"Screen: {viewModel.GetType().Name}{BoundValues(viewModel)}");
            setup.Initialize();
            // The settings are kept in the app's files folder, which the setup has named.
            Settings.Instance.ApiRoot = BackendApp.RootOf(backend);
            Console.WriteLine($"Backend: {Settings.Instance.ApiRoot}");
            await setup.StartAsync();
        }

        /// <summary>
        /// The screen's texts, numbers, switches and lists, as its view would show them.
        /// </summary>
        private static string BoundValues(object viewModel)
        {
            var values = viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0
                            && (p.PropertyType == typeof(string) || p.PropertyType == typeof(int) || p.PropertyType == typeof(bool)
                                || typeof(ICollection).IsAssignableFrom(p.PropertyType)))
                .Select(p => (p.Name, Value: p.GetValue(viewModel)))
                .Select(v => v.Value is ICollection items ? $"{v.Name}: {items.Count} items" : $"{v.Name}={v.Value}")
                .ToList();
            return values.Count == 0 ? string.Empty : $" ({string.Join(", ", values)})";
        }
    }
}
