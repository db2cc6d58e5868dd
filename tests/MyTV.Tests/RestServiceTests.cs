/*
 * Exercises the MyTV REST service and the M3U helpers inside a started app host. The first test
 * swaps the service's config and endpoint mapping in the host's IoC container for a root URL on a
 * local port, then builds a new MyTVRestService from those registrations. It expects every call to
 * that service to report no internet access. The second test feeds the validator in-memory streams
 * and gives the resolver URLs with different endings.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.RestService;
using MyTV.RestService;
using MyTV.RestService.Contracts;
using Xunit;

namespace MyTV.Tests
{
    /// <summary>
    /// What of MyTVRestService the other tests do not reach: the REST service with the server down, the M3U
    /// validator and resolver.
    /// </summary>
    public class RestServiceTests
    {
        [Fact]
        public async Task ServerDownGivesNoInternetAccess()
        {
            using var host = await AppHost.StartAsync();
            // The root is the loopback address with a port from AppHost.FreePort, and the test
            // relies on nothing listening there.
            var closedRoot = $"http://127.0.0.1:{AppHost.FreePort()}";
            var ioc = host.Setup.IoCProvider;
            ioc.RegisterSingleton<IRestServiceConfig>(new MyTVRestServiceConfig(closedRoot));
            ioc.RegisterSingleton<IMyTVServiceMapping>(new MyTVServiceMapping(closedRoot));
            // The two registrations must come before IoCConstruct, so that the new service is
            // built with the closed root for both its config and its mapping.
            var service = ioc.IoCConstruct<MyTVRestService>();

            var countries = await service.GetCountriesAsync();
            var programmes = await service.GetProgrammesAsync("demo.one", DateTime.UtcNow, DateTime.UtcNow.AddHours(1));
            var shared = await service.SharePlaylistAsync(new Uri(closedRoot + "/list.m3u"), "pw");

            // All three calls have different result types, and each must set NoInternetAccess.
            Assert.All(new[] { countries.NoInternetAccess, programmes.NoInternetAccess, shared.NoInternetAccess }, Assert.True);
            Assert.Null(countries.Result);
        }

        [Fact]
        public async Task M3UValidatorAndResolverKnowPlaylists()
        {
            using var host = await AppHost.StartAsync();
            var validator = host.Resolve<IM3UValidator>();
            var resolver = host.Resolve<IM3UResolver>();

            // A header with leading blanks and in lower case is accepted, while HTML and an empty
            // stream are refused.
            Assert.True(await validator.ValidateAsync(new MemoryStream(Encoding.UTF8.GetBytes(" #extm3u \n#EXTINF:-1,One\n"))));
            Assert.False(await validator.ValidateAsync(new MemoryStream(Encoding.UTF8.GetBytes("<html>\n"))));
            Assert.False(await validator.ValidateAsync(new MemoryStream()));

            // An .m3u8 path and an .m3u path with a query each resolve to one entry, while an .mp4
            // path resolves to none.
            Assert.Single(resolver.Resolve(new Uri("http://127.0.0.1/list.m3u8")));
            Assert.Single(resolver.Resolve(new Uri("http://127.0.0.1/list.m3u?user=1")));
            Assert.Empty(resolver.Resolve(new Uri("http://127.0.0.1/movie.mp4")));
        }
    }
}
