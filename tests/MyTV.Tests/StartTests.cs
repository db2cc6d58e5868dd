/*
 * Checks what AppHost.StartAsync leaves behind once it returns: a connected realtime service, app
 * info settings stored for the host, the What's New and consent HTML pages on disk, and the
 * landing navigation. The last test shows the landing screen again and checks that it does not
 * send the app home a second time.
 */
using System.IO;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.FileSystem;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.RealtimeService;
using MyTV.ServiceModel.Enums;
using Xunit;

namespace MyTV.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task StartUpJobsConnectTheRealtimeService()
        {
            using var host = await AppHost.StartAsync();

            var wrapper = host.Resolve<RealtimeServiceWrapper>();

            // A connection id is present only once the start-up jobs have connected the service.
            Assert.NotNull(wrapper.RealtimeService.ConnectionId);
        }

        [Fact]
        public async Task StartLoadsTheAppInfoSettingsAndKeepsTheConsentAndWhatsNewPages()
        {
            using var host = await AppHost.StartAsync();
            var settingQuery = host.Resolve<ISettingQuery>();

            // The expected values are the ones stored for this test host's app version, OS and
            // device type.
            Assert.Equal("1.0.0", (await settingQuery.GetBySettingTypeAsync(SettingType.AppVersion)).SettingData);
            Assert.Equal("Ios", (await settingQuery.GetBySettingTypeAsync(SettingType.OsInfo)).SettingData);
            Assert.Equal("Phone", (await settingQuery.GetBySettingTypeAsync(SettingType.DeviceType)).SettingData);
            // The settings path is read straight from disk, which proves the page file was written
            // during start.
            var page = host.Resolve<IFileSystem>().GetSettingsFilePath(SettingType.WhatsNewHtml);
            Assert.Contains("Free IPTV lists by country.", File.ReadAllText(page));
            var consentPage = host.Resolve<IFileSystem>().GetSettingsFilePath(SettingType.ConsentHtml);
            Assert.Contains("Your data", File.ReadAllText(consentPage));
        }

        [Fact]
        public async Task LandingGoesHomeOnceAndNotWhenItAppearsAgain()
        {
            using var host = await AppHost.StartAsync();
            var presenter = host.Setup.Presenter;
            // Reaching the playlists screen means the first trip home from the landing screen is
            // done.
            await host.WaitForScreenAsync<PlaylistsViewModel>();

            ((LandingViewModel)presenter.Stack[0]).ViewAppearing();
            // The delay gives a second navigation, if one were started, time to reach the stack
            // before it is checked.
            await Task.Delay(200);

            // Exactly three entries show that the landing screen appearing again pushed no second
            // menu or playlists screen.
            Assert.Collection(presenter.Stack,
                s => Assert.IsType<LandingViewModel>(s),
                s => Assert.IsType<MenuViewModel>(s),
                s => Assert.IsType<PlaylistsViewModel>(s));
        }
    }
}
