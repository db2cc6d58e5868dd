// Stand-in for the MyTV backend, the vendor's own server that IMyTVRestService calls and that is
// not in the repository. It serves each call with real work over the small data files in Data/:
// playlists fetched from their URL and parsed with MyTVBackendParser's parsers, their channels' picons from the
// logos they give, shared playlists stored by code and password, countries and free IPTV lists,
// a programme guide read from an XMLTV file, movie and TV show info and posters, custom EPG
// requests validated and stored, the settings pages, and the realtime socket that names each
// connection.
//
// Alone: dotnet run --project stubs/MyTVBackend -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MyTV.Backend.Parser.Installers;

namespace MyTV.Backend.StandIn
{
    public static class Program
    {
        public static void Main(string[] args) => BackendApp.Build(args, false).Run();
    }

    /// <summary>
    /// Builds the backend, or starts it for a host in the same process (the example, the tests).
    /// </summary>
    public static class BackendApp
    {
        /// <summary>
        /// Starts the backend on 127.0.0.1 at a free port, keeping what it stores under
        /// storeFolder. Its root address is RootOf(app).
        /// </summary>
        public static async Task<WebApplication> StartAsync(string storeFolder)
        {
            var app = Build(new[] { "--urls", "http://127.0.0.1:0", "--Store", storeFolder }, true);
            await app.StartAsync();
            return app;
        }

        /// <summary>
        /// The address the started backend listens on, such as http://127.0.0.1:41234.
        /// </summary>
        public static string RootOf(WebApplication app) => app.Urls.First().TrimEnd('/');

        public static WebApplication Build(string[] args, bool quiet)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (quiet)
            {
                builder.Logging.ClearProviders();
            }

            var storeFolder = builder.Configuration["Store"] ?? Path.Combine(Path.GetTempPath(), "MyTVBackend");
            ParsersInstaller.Install(builder.Services);
            builder.Services.AddSingleton(new HttpClient());
            builder.Services.AddSingleton(new BackendData(Path.Combine(AppContext.BaseDirectory, "Data")));
            builder.Services.AddSingleton(new BackendStore(storeFolder));
            builder.Services.AddSingleton<PlaylistFetcher>();
            builder.Services.AddSingleton<Guide>();

            var app = builder.Build();
            app.UseWebSockets();
            Calls.Map(app);
            return app;
        }
    }
}
