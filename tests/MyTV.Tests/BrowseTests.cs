using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Xunit;
using static MyTV.Tests.AppHost;

namespace MyTV.Tests
{
    /// <summary>
    /// Browsing a stored playlist as its screens do: sections with their counts, the live channels
    /// of a section with their programmes and favourites.
    /// </summary>
    public class BrowseTests
    {
        /// <summary>
        /// Stores a playlist: News (two lives), Films (a film, an episode).
        /// </summary>
        private static Task<Playlist> StoreNewsAndFilmsAsync(AppHost host) =>
            host.StorePlaylistAsync("Home", NewSection("News", 0, NewChannel("BBC", ChannelType.Live, 0), NewChannel("CNN", ChannelType.Live, 1)), NewSection("Films", 1, NewChannel("Alien", ChannelType.Vod), NewChannel("Lost S01E01", ChannelType.TvSerie)));

        [Fact]
        public async Task LiveChannelsOfASectionShowTheirProgrammesAndFavourites()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StoreNewsAndFilmsAsync(host);
            var now = DateTime.UtcNow;
            await host.Resolve<IProgrammeCommand>().SaveAllAsync(new List<Programme>
            {
                new Programme { IndexableName = "bbc", Title = "Newsnight", StartDate = now.AddMinutes(-10), EndDate = now.AddMinutes(20) },
                new Programme { IndexableName = "bbc", Title = "Weather", StartDate = now.AddMinutes(20), EndDate = now.AddMinutes(30) },
            });
            var news = (await host.Resolve<ISectionQuery>().GetAllAsync(ChannelType.Live, playlistId: playlist.Id)).Single();

            await host.Resolve<IMvxNavigationService>().Navigate<LiveChannelsParentViewModel, Section>(news);
            var channels = await host.WaitForScreenAsync<LiveChannelsViewModel>();
            Assert.Equal(new[] { "BBC", "CNN" }, channels.ChannelDecorators.Select(c => c.Name));

            // Selecting a channel loads its current and next programme.
            var bbc = channels.ChannelDecorators[0];
            var loaded = new TaskCompletionSource<bool>();
            bbc.LoadCompleted += (s, e) => loaded.TrySetResult(true);
            await channels.SelectChannelCommand.ExecuteAsync(bbc);
            await loaded.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Same(bbc, channels.CurrentLiveEventChannel);
            Assert.Equal("Newsnight", bbc.CurrentProgrammeTitle);
            Assert.Equal("Weather", bbc.NextProgrammeTitle);
            Assert.StartsWith("http://127.0.0.1", bbc.ChannelPiconUrl);

            // Marking it favourite stores it; the search of the section finds one channel.
            await channels.ToggleFavouriteCommand.ExecuteAsync(bbc);
            Assert.True((await host.Resolve<IChannelQuery>().GetByUrlAsync("http://streams.test/BBC")).IsFavourite);
            await channels.SearchEpgCommand.ExecuteAsync("cnn");
            Assert.Equal("CNN", Assert.Single(channels.ChannelDecorators).Name);
        }

        [Fact]
        public async Task SectionsCountTheirChannelsOfOneTypeAndTheFavouritesSectionThePlaylistsFavourites()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StoreNewsAndFilmsAsync(host);
            var films = (await host.Resolve<ISectionQuery>().GetAllAsync(ChannelType.Vod, playlistId: playlist.Id)).Single();

            // The Films section holds one film and one episode: each tab counts only its type.
            var vod = host.Setup.IoCProvider.IoCConstruct<VodSectionDecorator>();
            vod.Section = films;
            await LoadAsync(vod);
            var series = host.Setup.IoCProvider.IoCConstruct<TvSerieSectionDecorator>();
            series.Section = films;
            await LoadAsync(series);
            Assert.Equal(1, vod.NumberOfChannels);
            Assert.Equal(1, series.NumberOfChannels);

            // The favourites section has no id: it counts and lists the playlist's live favourites.
            var cnn = await host.Resolve<IChannelQuery>().GetByUrlAsync("http://streams.test/CNN");
            cnn.IsFavourite = true;
            await host.Resolve<IChannelCommand>().UpdateChannels(new[] { cnn });
            var favourites = new Section { Name = "Favourites", CustomSectionType = CustomSectionType.Favourites, PlaylistId = playlist.Id };
            var live = host.Setup.IoCProvider.IoCConstruct<LiveSectionDecorator>();
            live.Section = favourites;
            await LoadAsync(live);
            Assert.Equal(1, live.NumberOfChannels);

            await host.Resolve<IMvxNavigationService>().Navigate<LiveChannelsViewModel, Section>(favourites);
            var channels = await host.WaitForScreenAsync<LiveChannelsViewModel>();
            Assert.Equal("CNN", Assert.Single(channels.ChannelDecorators).Name);

            // Unmarking it from the list updates the decorator's text once the store has changed.
            await channels.ToggleFavouriteCommand.ExecuteAsync(channels.ChannelDecorators[0]);
            Assert.False((await host.Resolve<IChannelQuery>().GetByUrlAsync("http://streams.test/CNN")).IsFavourite);
            await WaitUntilAsync(() => channels.ChannelDecorators[0].FavouriteText == "Mark favourite");
        }
    }
}
