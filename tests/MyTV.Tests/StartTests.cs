using System.Linq;
using System.Threading.Tasks;
using MyTV.Core.ViewModels;
using MyTV.RealtimeService;
using Xunit;

namespace MyTV.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task StartShowsLandingFirst()
        {
            using var host = await AppHost.StartAsync();

            Assert.IsType<LandingViewModel>(host.Setup.Presenter.Stack.First());
        }

        [Fact]
        public async Task StartUpJobsConnectTheRealtimeService()
        {
            using var host = await AppHost.StartAsync();

            var wrapper = host.Setup.IoCProvider.Resolve<RealtimeServiceWrapper>();

            Assert.NotNull(wrapper.RealtimeService.ConnectionId);
        }
    }
}
