using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.JobManager;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using MyTV.Backend.StandIn;
using MyTV.DataModel.Contracts;
using MyTV.Host;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Settings;
using Xunit;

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
        private static readonly Lazy<Task<WebApplication>> Backend = new Lazy<Task<WebApplication>>(() => BackendApp.StartAsync(Path.Combine(RunFolder, "Backend")));

        /// <summary>
        /// The folder of this run's apps and backend, removed when the run ends.
        /// </summary>
        private static readonly string RunFolder = NewRunFolder();

        private AppHost(HostSetup setup)
        {
            this.Setup = setup;
        }

        public HostSetup Setup { get; }

        /// <summary>
        /// What the backend stand-in keeps of what it was sent (custom EPG requests, shares).
        /// </summary>
        public static async Task<BackendStore> BackendStoreAsync() => (await Backend.Value).Services.GetRequiredService<BackendStore>();

        /// <summary>
        /// Starts an app over a fresh data folder, or again over the one given, as the phone
        /// starts the app again over its files.
        /// </summary>
        public static async Task<AppHost> StartAsync(string dataFolder = null)
        {
            dataFolder ??= Path.Combine(RunFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
            var host = new AppHost(new HostSetup(dataFolder));
            host.Setup.Initialize();
            Settings.Instance.ApiRoot = BackendApp.RootOf(await Backend.Value);
            await host.Setup.StartAsync();
            return host;
        }

        /// <summary>
        /// The app's data folder stays until the run ends: its own background work, such as a
        /// guide update the retriever started, may still write there.
        /// </summary>
        public void Dispose()
        {
            // The scheduled jobs' timers would otherwise fire into the tests that follow.
            (this.Resolve<IJobManager>() as IDisposable)?.Dispose();
        }

        /// <summary>
        /// The app's registered T, as the app resolves it.
        /// </summary>
        public T Resolve<T>() where T : class => this.Setup.IoCProvider.Resolve<T>();

        /// <summary>
        /// The last screen of that type the presenter shows (and ready, if asked), once it is
        /// there.
        /// </summary>
        public async Task<T> WaitForScreenAsync<T>(Func<T, bool> ready = null)
        {
            await WaitUntilAsync(() => this.Setup.Presenter.Stack.OfType<T>().Any(s => ready == null || ready(s)));
            return this.Setup.Presenter.Stack.OfType<T>().Last(s => ready == null || ready(s));
        }

        /// <summary>
        /// Waits up to twenty seconds for the condition, which must then hold.
        /// </summary>
        public static async Task WaitUntilAsync(Func<bool> condition)
        {
            for (var i = 0; i < 400 && !Holds(condition); i++)
            {
                await Task.Delay(50);
            }

            Assert.True(condition());
        }

        /// <summary>
        /// A condition may read a list while the app's own thread refills it; such a read counts
        /// as not yet.
        /// </summary>
        private static bool Holds(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (Exception e) when (e is ArgumentOutOfRangeException or InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores a playlist of those sections, as the retriever does once it has parsed one.
        /// </summary>
        public Task<Playlist> StorePlaylistAsync(string name, params Section[] sections) =>
            this.Resolve<IPlaylistCommand>().SaveAsync(new Playlist { Name = name, M3UUrl = $"http://lists.test/{name.ToLowerInvariant()}.m3u", Sections = sections.ToList() });

        /// <summary>
        /// A section of those channels, at that place in its playlist.
        /// </summary>
        public static Section NewSection(string name, int order, params Channel[] channels) =>
            new Section { Name = name, Order = order, Channels = channels.ToList() };

        /// <summary>
        /// A channel named as the parser names it, its name also its indexable name (in lower case)
        /// and the end of its address.
        /// </summary>
        public static Channel NewChannel(string name, ChannelType type, int order = 0) =>
            new Channel { Name = name, NameRaw = name, IndexableName = name.ToLowerInvariant(), Url = "http://streams.test/" + Uri.EscapeDataString(name), ChannelType = type, Order = order };

        /// <summary>
        /// A port on 127.0.0.1 that nothing listens on, found by letting the system pick one.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Loads the entity as its view does, and waits until it has.
        /// </summary>
        public static async Task LoadAsync(ILoadableEntity entity)
        {
            var loaded = new TaskCompletionSource<bool>();
            entity.LoadCompleted += (s, e) => loaded.TrySetResult(true);
            entity.LoadIfNeededAsync();
            await loaded.Task.WaitAsync(TimeSpan.FromSeconds(20));
        }

        private static string NewRunFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "MyTV.Tests", Guid.NewGuid().ToString("N"));
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
            };
            return folder;
        }
    }
}
