using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.RestService;
using MyTV.Backend.Enums;
using MyTV.RestService;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using Xunit;

namespace MyTV.Tests
{
    /// <summary>
    /// The MyTV REST service of the started app against the backend stand-in.
    /// </summary>
    public class RestServiceTests
    {
        private static (IMyTVRestService Service, Uri DemoPlaylist) Resolve(AppHost host)
        {
            var mapping = host.Setup.IoCProvider.Resolve<IMyTVServiceMapping>();
            return (host.Setup.IoCProvider.Resolve<IMyTVRestService>(), new Uri(mapping.BaseUrl + mapping.DemoChannelsUrl));
        }

        [Fact]
        public async Task CountriesAndFreeIptvLists()
        {
            using var host = await AppHost.StartAsync();
            var (service, _) = Resolve(host);

            var countries = await service.GetCountriesAsync();
            Assert.Contains(countries.Result, c => c.Code == "DE" && c.DisplayName == "Deutschland");

            var entries = await service.GetFreeIptvEntriesAsync();
            var french = entries.Result.Single(e => e.Country == "FR");
            var list = await service.GetFreeIptvEntryAsync(french);
            Assert.StartsWith("#EXTM3U", list.Result);
            Assert.Contains(host.Setup.IoCProvider.Resolve<IMyTVServiceMapping>().BaseUrl + "/media/fr/info.ts", list.Result);
        }

        [Fact]
        public async Task PlaylistIsDownloadedAndParsedByTheBackend()
        {
            using var host = await AppHost.StartAsync();
            var (service, demo) = Resolve(host);

            var text = await service.DownloadPlaylistAsync(demo);
            Assert.StartsWith("#EXTM3U", text.Result);

            var playlist = await service.GetPlaylistAsync(demo);
            Assert.Equal(new[] { "Live", "News", "Movies", "Series" }, playlist.Result.Sections.Select(s => s.Name));
            Assert.Equal(new[] { "demo.one", "demo.two" }, playlist.Result.Sections[0].Channels.Select(c => c.IndexableName));

            var retrieved = await service.RetrievePlaylistAsync(new Playlist { M3UUrl = demo.ToString() });
            Assert.Equal(demo.ToString(), retrieved.Result.M3UUrl);
            Assert.Equal(4, retrieved.Result.Sections.Count);
        }

        [Fact]
        public async Task SharedPlaylistOpensWithItsPasswordOnly()
        {
            using var host = await AppHost.StartAsync();
            var (service, demo) = Resolve(host);

            var ticket = await service.SharePlaylistAsync(demo, "s3cret");
            Assert.False(string.IsNullOrEmpty(ticket.Result));

            var text = await service.DownloadPlaylistAsync(demo, ticket.Result, "s3cret");
            Assert.StartsWith("#EXTM3U", text.Result);
            var playlist = await service.RetrievePlaylistAsync(new Playlist { TicketId = ticket.Result, Password = "s3cret" });
            Assert.Equal(ticket.Result, playlist.Result.TicketId);
            Assert.Equal("Live", playlist.Result.Sections[0].Name);

            // The backend answers 401; with no token to renew, the reply comes back as the error.
            var refused = await service.DownloadPlaylistAsync(demo, ticket.Result, "guess");
            Assert.Null(refused.Result);
            Assert.False(refused.NoInternetAccess);
            Assert.Equal("Wrong password", refused.Error.Description);
        }

        [Fact]
        public async Task ProgrammesOfTheGuideForChannels()
        {
            using var host = await AppHost.StartAsync();
            var (service, _) = Resolve(host);
            var start = DateTime.UtcNow;
            var end = start.AddHours(12);

            var byChannel = await service.GetProgrammesAsync(new[] { "demo.one", "demo.news", "unknown" }, start, end);
            Assert.Equal(new[] { "demo.news", "demo.one", "unknown" }, byChannel.Result.Keys.OrderBy(k => k));
            Assert.Empty(byChannel.Result["unknown"]);
            Assert.All(byChannel.Result["demo.one"], p => Assert.True(p.EndDate > start && p.StartDate < end && p.IndexableName == "demo.one"));
            Assert.True(byChannel.Result["demo.news"].Length >= 4);

            var single = await service.GetProgrammesAsync("demo.two", start, end);
            Assert.Equal(DateTimeKind.Utc, single.Result[0].StartDate.Kind);
            Assert.True(single.Result[0].StartDate <= start);
            Assert.Equal(single.Result.OrderBy(p => p.StartDate).Select(p => p.Title), single.Result.Select(p => p.Title));
        }

        [Fact]
        public async Task MovieAndTvShowInfoAndPostersByNameYearAndSeason()
        {
            using var host = await AppHost.StartAsync();
            var (service, _) = Resolve(host);

            var movie = await service.GetMovieInfoAsync("sintel");
            Assert.Equal("Sintel", movie.Result.Title);
            Assert.True(movie.Result.IsValid);
            var poster = await service.GetMoviePosterAsync("Big Buck Bunny", year: 2008);
            Assert.Equal("/posters/big-buck-bunny.png", poster.Result.AbsolutePath);
            var wrongYear = await service.GetMoviePosterAsync("Big Buck Bunny", year: 1999);
            Assert.Null(wrongYear.Result);
            Assert.Equal("Not found", wrongYear.Error.Description);

            var show = await service.GetTvShowInfoAsync("Open Movie", season: "2");
            Assert.Equal(new DateTime(2019, 1, 1, 0, 0, 0, DateTimeKind.Utc), show.Result.FirstAirDate);
            var showPoster = await service.GetTvShowPosterAsync("open movie");
            Assert.Equal("/posters/open-movie.png", showPoster.Result.AbsolutePath);
            var noSuchSeason = await service.GetTvShowInfoAsync("Open Movie", season: "3");
            Assert.Null(noSuchSeason.Result);
        }

        [Fact]
        public async Task CustomEpgIsStoredAndAnEmptyUrlRefusedWithItsFieldMessage()
        {
            using var host = await AppHost.StartAsync();
            var (service, _) = Resolve(host);

            var added = await service.RequestCustomEpgAsync("http://127.0.0.1/guide.xml.gz", CustomEpgFileType.Xmltv, CustomEpgRefreshRate.Daily, true);
            Assert.Equal(("http://127.0.0.1/guide.xml.gz", CustomEpgRefreshRate.Daily, (bool?)true), (added.Result.Url, added.Result.RefreshRate, added.Result.IsCompressed));

            var refused = await service.RequestCustomEpgAsync("", CustomEpgFileType.Xmltv, CustomEpgRefreshRate.Daily, false);
            Assert.Null(refused.Result);
            Assert.True(refused.Error.HasErrorInformations);
            Assert.Equal(new[] { "The Url field is required." }, refused.Error.Errors["Url"]);
        }

        [Fact]
        public async Task ServerDownGivesNoInternetAccess()
        {
            using var host = await AppHost.StartAsync();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedRoot = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            var ioc = host.Setup.IoCProvider;
            ioc.RegisterSingleton<IRestServiceConfig>(new MyTVRestServiceConfig(closedRoot));
            ioc.RegisterSingleton<IMyTVServiceMapping>(new MyTVServiceMapping(closedRoot));
            var service = ioc.IoCConstruct<MyTVRestService>();

            var countries = await service.GetCountriesAsync();
            var programmes = await service.GetProgrammesAsync("demo.one", DateTime.UtcNow, DateTime.UtcNow.AddHours(1));
            var shared = await service.SharePlaylistAsync(new Uri(closedRoot + "/list.m3u"), "pw");

            Assert.All(new[] { countries.NoInternetAccess, programmes.NoInternetAccess, shared.NoInternetAccess }, Assert.True);
            Assert.Null(countries.Result);
        }

        [Fact]
        public async Task M3UValidatorAndResolverKnowPlaylists()
        {
            using var host = await AppHost.StartAsync();
            var validator = host.Setup.IoCProvider.Resolve<IM3UValidator>();
            var resolver = host.Setup.IoCProvider.Resolve<IM3UResolver>();

            Assert.True(await validator.ValidateAsync(new MemoryStream(Encoding.UTF8.GetBytes(" #extm3u \n#EXTINF:-1,One\n"))));
            Assert.False(await validator.ValidateAsync(new MemoryStream(Encoding.UTF8.GetBytes("<html>\n"))));
            Assert.False(await validator.ValidateAsync(new MemoryStream()));

            Assert.Single(resolver.Resolve(new Uri("http://127.0.0.1/list.m3u8")));
            Assert.Single(resolver.Resolve(new Uri("http://127.0.0.1/list.m3u?user=1")));
            Assert.Empty(resolver.Resolve(new Uri("http://127.0.0.1/movie.mp4")));
        }
    }
}
