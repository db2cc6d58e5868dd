/*
 * Checks the start-up screens and the playlists grid through a started app: the navigation stack
 * after start, the menu's items, opening and deleting a stored playlist, and when the rating
 * prompt is offered. The rating test starts three hosts, two of them over the same data folder, to
 * show that what the prompt remembers stays with that folder.
 */
using System.Linq;
using System.Threading.Tasks;
using MyTV.Core;
using MyTV.Core.Contracts;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;
using Xamarin.Essentials;
using Xunit;
using static MyTV.Tests.AppHost;

namespace MyTV.Tests
{
    public class HomeTests
    {
        [Fact]
        public async Task StartGoesHomeToTheMenuAndThePlaylists()
        {
            using var host = await AppHost.StartAsync();

            await host.WaitForScreenAsync<PlaylistsViewModel>();

            // Start leaves Landing at the bottom, Menu above it and Playlists on top.
            Assert.Collection(host.Setup.Presenter.Stack,
                s => Assert.IsType<LandingViewModel>(s),
                s => Assert.IsType<MenuViewModel>(s),
                s => Assert.IsType<PlaylistsViewModel>(s));
            var menu = (MenuViewModel)host.Setup.Presenter.Stack[1];
            Assert.Equal(new[] { "Playlist", "Recently watched", "Favourites", "Search", "Settings" }, menu.MenuItems.Select(m => m.Title));
            // Index 4 is "Settings" in the titles above, so executing it should push
            // SettingsViewModel.
            menu.SelectMenuItemCommand.Execute(menu.MenuItems[4]);
            await host.WaitForScreenAsync<SettingsViewModel>();
        }

        [Fact]
        public async Task GridShowsAStoredPlaylistWithItsChannelCountOpensAndDeletesIt()
        {
            using var host = await AppHost.StartAsync();
            // Waits for the grid's first load, so the later count of one comes from the playlist
            // stored next.
            var grid = await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators != null);
            var playlist = await host.StorePlaylistAsync("Home", NewSection("News", 0, NewChannel("BBC", ChannelType.Live), NewChannel("CNN", ChannelType.Live, 1)));

            grid = await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators.Count == 1);
            var decorator = grid.Decorators.Single();
            Assert.Equal("Home", decorator.Playlist.Name);
            // The two live channels of the News section are counted.
            Assert.Equal(2, decorator.NumberOfChannels);
            Assert.True(decorator.IsReady);

            // Opening it shows its tabs: live, VOD and series.
            await grid.OpenPlaylistCommand.ExecuteAsync(decorator);
            await host.WaitForScreenAsync<TvSerieSectionsViewModel>();
            // Skip(3) passes Landing, Menu and Playlists; the tab host comes next, followed by the
            // live, VOD and series tabs.
            Assert.Equal(new[] { typeof(SectionsTabViewModel), typeof(LiveSectionsViewModel), typeof(VodSectionsViewModel), typeof(TvSerieSectionsViewModel) },
                host.Setup.Presenter.Stack.Skip(3).Select(s => s.GetType()));

            await grid.DeletePlaylistCommand.ExecuteAsync(decorator);
            // The store no longer holds the playlist right after the command; the grid's own list
            // is waited for.
            Assert.Null(await host.Resolve<IPlaylistQuery>().GetSingleAsync(playlist.Id.Value));
            await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators.Count == 0);
        }

        [Fact]
        public async Task RatePromptOnlyWithAPlaylistAndOnceAVersionAcrossRestarts()
        {
            // Each app is home before the next starts, so no start of one shows on another.
            var first = await AppHost.StartAsync();
            await first.WaitForScreenAsync<PlaylistsViewModel>();
            var reviewer = first.Resolve<IRateReviewer>();

            // No prompt while no playlist is stored.
            Assert.False(await reviewer.ShouldShowAsync());
            await first.StorePlaylistAsync("Home");
            Assert.True(await reviewer.ShouldShowAsync());
            // The first host is disposed by hand rather than with using, because its DataFolder is
            // started again below.
            first.Dispose();

            // Another install keeps its own preferences; started again over its files, the app
            // remembers the version it was offered for.
            using (var other = await AppHost.StartAsync())
            {
                await other.WaitForScreenAsync<PlaylistsViewModel>();
                await other.StorePlaylistAsync("Home");
                Assert.True(await other.Resolve<IRateReviewer>().ShouldShowAsync());
            }

            // Restarted over the first host's folder, the prompt is refused even with a playlist
            // stored.
            using var host = await AppHost.StartAsync(first.Setup.DataFolder);
            await host.WaitForScreenAsync<PlaylistsViewModel>();
            reviewer = host.Resolve<IRateReviewer>();
            Assert.False(await reviewer.ShouldShowAsync());
            // Writing another version string under the RateReviewer key makes the stored version
            // differ, and the prompt is offered again.
            Preferences.Set(Constants.RateReviewer, "v0.9.1 unknown");
            Assert.True(await reviewer.ShouldShowAsync());
        }
    }
}
