using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MyTV.Core;
using MyTV.Core.Contracts;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.Host;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Xamarin.Essentials;
using Xunit;

namespace MyTV.Tests
{
    public class HomeTests
    {
        private static Task<Playlist> StorePlaylistAsync(AppHost host) =>
            host.Resolve<IPlaylistCommand>().SaveAsync(new Playlist
            {
                Name = "Home",
                M3UUrl = "http://lists.test/home.m3u",
                Sections = new List<Section>
                {
                    new Section { Name = "News", Channels = new List<Channel>
                    {
                        new Channel { Name = "BBC", NameRaw = "BBC", IndexableName = "bbc", Url = "http://streams.test/bbc", ChannelType = ChannelType.Live },
                        new Channel { Name = "CNN", NameRaw = "CNN", IndexableName = "cnn", Url = "http://streams.test/cnn", ChannelType = ChannelType.Live, Order = 1 }
                    } }
                }
            });

        [Fact]
        public async Task StartGoesHomeToTheMenuAndThePlaylists()
        {
            using var host = await AppHost.StartAsync();

            await host.WaitForScreenAsync<PlaylistsViewModel>();

            Assert.Collection(host.Setup.Presenter.Stack,
                s => Assert.IsType<LandingViewModel>(s),
                s => Assert.IsType<MenuViewModel>(s),
                s => Assert.IsType<PlaylistsViewModel>(s));
            var menu = (MenuViewModel)host.Setup.Presenter.Stack[1];
            Assert.Equal(new[] { "Playlist", "Recently watched", "Favourites", "Search", "Settings" }, menu.MenuItems.Select(m => m.Title));
            menu.SelectMenuItemCommand.Execute(menu.MenuItems[4]);
            await host.WaitForScreenAsync<SettingsViewModel>();
        }

        [Fact]
        public async Task GridShowsAStoredPlaylistWithItsChannelCountOpensAndDeletesIt()
        {
            using var host = await AppHost.StartAsync();
            var grid = await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators != null);
            var playlist = await StorePlaylistAsync(host);

            grid = await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators.Count == 1);
            var decorator = grid.Decorators.Single();
            Assert.Equal("Home", decorator.Playlist.Name);
            Assert.Equal(2, decorator.NumberOfChannels);
            Assert.True(decorator.IsReady);

            // Opening it shows its tabs: live, VOD and series.
            await grid.OpenPlaylistCommand.ExecuteAsync(decorator);
            await host.WaitForScreenAsync<TvSerieSectionsViewModel>();
            Assert.Equal(new[] { typeof(SectionsTabViewModel), typeof(LiveSectionsViewModel), typeof(VodSectionsViewModel), typeof(TvSerieSectionsViewModel) },
                host.Setup.Presenter.Stack.Skip(3).Select(s => s.GetType()));

            await grid.DeletePlaylistCommand.ExecuteAsync(decorator);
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

            Assert.False(await reviewer.ShouldShowAsync());
            await StorePlaylistAsync(first);
            Assert.True(await reviewer.ShouldShowAsync());
            first.Dispose();

            // Another install keeps its own preferences; started again over its files, the app
            // remembers the version it was offered for.
            using (var other = await AppHost.StartAsync())
            {
                await other.WaitForScreenAsync<PlaylistsViewModel>();
                await StorePlaylistAsync(other);
                Assert.True(await other.Resolve<IRateReviewer>().ShouldShowAsync());
            }

            using var host = await AppHost.StartAsync(first.Setup.DataFolder);
            await host.WaitForScreenAsync<PlaylistsViewModel>();
            reviewer = host.Resolve<IRateReviewer>();
            Assert.False(await reviewer.ShouldShowAsync());
            Preferences.Set(Constants.RateReviewer, "v0.9.1 unknown");
            Assert.True(await reviewer.ShouldShowAsync());
        }
    }
}
