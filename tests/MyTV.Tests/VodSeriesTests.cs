/*
 * Stores a playlist of one live channel, two films and two episodes in a started app host, then
 * walks the screens that show them. The helpers store that playlist and open one of its sections
 * from the home grid through a sections tab. The tests then wait for screens on the presenter's
 * stack, load decorators and run commands. They check names, counts, fetched movie info, posters
 * and the player. Favourites and recents are also set through the channel and recent commands, and
 * search is driven by messenger messages. The last two tests build decorators from newly saved
 * channels to cover the cases where the backend has no match.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MyTV.Core.Models;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Xunit;
using static MyTV.Tests.AppHost;

namespace MyTV.Tests
{
    /// <summary>
    /// Films and series of a stored playlist as their screens show them: the sections tabs, the
    /// films with their info and poster from the backend stand-in (Data/movies.json, tvshows.json),
    /// the series with their episodes, and the VOD and series favourites, recents and search.
    /// </summary>
    public class VodSeriesTests
    {
        /// <summary>
        /// Stores a playlist: News (a live), Movies (two films), Series (two episodes of a show).
        /// </summary>
        private static Task<Playlist> StoreFilmsAndSeriesAsync(AppHost host) =>
            host.StorePlaylistAsync("Home", NewSection("News", 0, NewChannel("BBC", ChannelType.Live, 0)),
                NewSection("Movies", 1, NewChannel("Big Buck Bunny (2008)", ChannelType.Vod, 0), NewChannel("Sintel (2010)", ChannelType.Vod, 1)),
                NewSection("Series", 2, NewChannel("Open Movie S01 E01", ChannelType.TvSerie, 0), NewChannel("Open Movie S01 E02", ChannelType.TvSerie, 1)));

        /// <summary>
        /// Opens the playlist from home, then the section of the given name in the tab of type T.
        /// </summary>
        private static async Task OpenSectionAsync<T>(AppHost host, string name) where T : BaseSectionsViewModel
        {
            // The grid is awaited until it shows exactly one playlist decorator, so the stored
            // playlist is at index 0 when it is opened.
            var grid = await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators?.Count == 1);
            await grid.OpenPlaylistCommand.ExecuteAsync(grid.Decorators[0]);
            var tab = await host.WaitForScreenAsync<T>();
            await LoadAsync(tab);
            // Single throws if the section name is missing from the loaded tab or appears more
            // than once.
            var section = tab.Sections.Single(s => s.Section.Name == name);
            await tab.OpenItemCommand.ExecuteAsync(section);
        }

        [Fact]
        public async Task SectionsTabsShowTheLiveVodAndSeriesSectionsWithTheirCounts()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StoreFilmsAndSeriesAsync(host);

            // Navigating to the sections tab with the playlist brings up three child screens, one
            // per channel type, and each is awaited separately.
            await host.Resolve<IMvxNavigationService>().Navigate<SectionsTabViewModel, Playlist>(playlist);
            var live = await host.WaitForScreenAsync<LiveSectionsViewModel>();
            var vod = await host.WaitForScreenAsync<VodSectionsViewModel>();
            var series = await host.WaitForScreenAsync<TvSerieSectionsViewModel>();
            await LoadAsync(vod);
            await LoadAsync(series);

            // A tab can also hold custom sections, so the playlist's own section is picked as the
            // only one that is not custom.
            var movies = vod.Sections.Single(s => !s.Section.IsCustom);
            Assert.Equal("Movies", movies.Section.Name);
            await LoadAsync(movies);
            // The channel count is known only after the section decorator itself has been loaded.
            Assert.Equal(2, movies.NumberOfChannels);
            Assert.Equal("Series", series.Sections.Single(s => !s.Section.IsCustom).Section.Name);
        }

        [Fact]
        public async Task FilmOfAVodSectionShowsItsMovieInfoPosterAndPosterScreen()
        {
            using var host = await AppHost.StartAsync();
            await StoreFilmsAndSeriesAsync(host);

            await OpenSectionAsync<VodSectionsViewModel>(host, "Movies");
            var films = await host.WaitForScreenAsync<VodChannelsViewModel>();
            // The films keep their stored order, so index 0 is Big Buck Bunny.
            Assert.Equal(new[] { "Big Buck Bunny (2008)", "Sintel (2010)" }, films.ChannelDecorators.Select(c => c.Name));

            // The detail loads the film's info and poster from the backend by title and year.
            await films.MoreCommand.ExecuteAsync(films.ChannelDecorators[0]);
            var detail = await host.WaitForScreenAsync<VodChannelDetailViewModel>();
            // The title is checked against the name without its year, so it is read only after the
            // info has arrived and loading has ended.
            await WaitUntilAsync(() => detail.VodChannelDecorator.MovieInfo != null && !detail.IsLoading);
            Assert.Equal("Big Buck Bunny", detail.Title);
            // A runtime of 10 is fetched, and the reminder below turns it into a span of 10
            // minutes.
            Assert.Equal(10, detail.VodChannelDecorator.MovieInfo.Runtime);
            // The poster URL is on the loopback host and ends with a slug of the title, for
            // example Big Buck Bunny gives big-buck-bunny.png.
            Assert.StartsWith("http://127.0.0.1", detail.VodChannelDecorator.PosterUrl);
            Assert.EndsWith("/posters/big-buck-bunny.png", detail.VodChannelDecorator.PosterUrl);

            // Its poster opens full screen; closing it goes back to the detail.
            detail.OpenPosterCommand.Execute();
            var poster = await host.WaitForScreenAsync<VodChannelDetailPosterViewModel>();
            Assert.Equal(detail.VodChannelDecorator.PosterUrl, poster.PosterURL);
            poster.CloseCommand.Execute();
            // Closing the poster is confirmed by polling the stack until no poster screen is left
            // on it.
            await WaitUntilAsync(() => !host.Setup.Presenter.Stack.OfType<VodChannelDetailPosterViewModel>().Any());

            // A reminder spans the film's runtime.
            var reminded = false;
            detail.ReminderRequested += (s, e) => reminded = true;
            detail.ReminderCommand.Execute();
            Assert.True(reminded);
            // EndTime minus StartTime equals the film's runtime of 10 minutes.
            Assert.Equal(TimeSpan.FromMinutes(10), detail.EndTime - detail.StartTime);
        }

        [Fact]
        public async Task SeriesOfASectionGroupTheirEpisodesAndOpenThem()
        {
            using var host = await AppHost.StartAsync();
            await StoreFilmsAndSeriesAsync(host);

            await OpenSectionAsync<TvSerieSectionsViewModel>(host, "Series");
            var series = await host.WaitForScreenAsync<TvSerieChannelsViewModel>();
            Assert.Equal("Series", series.Title);
            // The two episodes share a show name, so they are grouped into a single decorator.
            var show = Assert.Single(series.Decorators);
            Assert.Equal(2, show.Episodes.Count);

            // The show's info and poster come from the backend by title and season.
            await LoadAsync(show);
            // The title is the show's name, without the season and episode marker.
            Assert.Equal("Open Movie", show.Title);
            Assert.EndsWith("/posters/open-movie.png", show.PosterUrl);

            series.MoreCommand.Execute(show);
            var episodes = await host.WaitForScreenAsync<TvSerieChannelEpisodesViewModel>();
            Assert.Equal(new[] { "Open Movie S01 E01", "Open Movie S01 E02" }, episodes.ChannelDecorators.Select(e => e.Name));

            // The list refreshes and searches within the serie's section; an episode plays fullscreen.
            await episodes.RefreshCommand.ExecuteAsync();
            // After the refresh, the list holds exactly the two episodes again.
            Assert.Equal(2, episodes.ChannelDecorators.Count);
            // Searching for E02 narrows the list to the one matching episode.
            await episodes.SearchEpgCommand.ExecuteAsync("E02");
            var episode = Assert.Single(episodes.ChannelDecorators);
            await episodes.PlayCommand.ExecuteAsync(episode);
            // Play pushes the fullscreen player onto the top of the stack, carrying the episode's
            // URL and channel.
            var player = Assert.IsType<MyTVFullscreenPlayerViewModel>(host.Setup.Presenter.Stack.Last());
            Assert.Equal(new Uri(episode.Url), player.MediaUri);
            Assert.Equal(episode.Channel, player.PlayerInfoDecorator.Channel);
            // Stops playback before the host is disposed.
            host.Resolve<MelviTra.Contracts.Core.Player.IPlayerManager>().Stop();
        }

        [Fact]
        public async Task VodAndSeriesFavouritesRecentsAndSearchListTheirOwnType()
        {
            using var host = await AppHost.StartAsync();
            await StoreFilmsAndSeriesAsync(host);
            var channels = host.Resolve<IChannelQuery>();
            // Each stored URL is the channel name, escaped, under streams.test, so Sintel (2010)
            // becomes Sintel%20%282010%29.
            var film = await channels.GetByUrlAsync("http://streams.test/Sintel%20%282010%29");
            var episode = await channels.GetByUrlAsync("http://streams.test/Open%20Movie%20S01%20E02");
            var navigation = host.Resolve<IMvxNavigationService>();

            // The detail's favourite button stores the film as favourite.
            var decorator = host.Setup.IoCProvider.IoCConstruct<VodChannelDecorator>();
            // The decorator is built through IoC and handed the stored channel, and then it is
            // passed to the detail screen as its navigation parameter.
            decorator.Channel = film;
            await navigation.Navigate<VodChannelDetailViewModel, VodChannelDecorator>(decorator);
            var detail = await host.WaitForScreenAsync<VodChannelDetailViewModel>();
            detail.FavouriteCommand.Execute();
            // The favourite flag is saved without being awaited, so the channel is read again
            // until its stored flag is true.
            await WaitUntilAsync(() => channels.GetByUrlAsync(film.Url).Result.IsFavourite);
            episode.IsFavourite = true;
            // The episode is made a favourite directly through the channel command, not through a
            // screen.
            await host.Resolve<IChannelCommand>().UpdateChannels(new[] { episode });

            // The menu's favourites and recents show each type in its own tab.
            var menu = await host.WaitForScreenAsync<MenuViewModel>();
            // Choosing Favourites opens one screen per type, and each screen must list only its
            // own favourite.
            menu.SelectMenuItemCommand.Execute(menu.MenuItems.Single(m => m.Title == "Favourites"));
            var vodFavourites = await host.WaitForScreenAsync<VodFavoritesViewModel>();
            Assert.Equal("Sintel (2010)", Assert.Single(vodFavourites.Favorites).Name);
            var serieFavourites = await host.WaitForScreenAsync<TvSerieFavoritesViewModel>();
            Assert.Equal("Open Movie S01 E02", Assert.Single(serieFavourites.Favorites).Name);

            // A serie's recent opens all its episodes.
            var recents = host.Resolve<IRecentCommand>();
            // Both channels are added to recents with a limit of 6 items.
            await recents.AddToRecentsAsync(film, maxNumberOfItems: 6);
            await recents.AddToRecentsAsync(episode, maxNumberOfItems: 6);
            menu.SelectMenuItemCommand.Execute(menu.MenuItems.Single(m => m.Title == "Recently watched"));
            var vodRecents = await host.WaitForScreenAsync<VodRecentsViewModel>();
            Assert.Equal("Sintel (2010)", Assert.Single(vodRecents.ChannelDecorators).Name);
            var serieRecents = await host.WaitForScreenAsync<TvSerieRecentsViewModel>();
            // Opening the recent episode lists every episode of its show, so the list is awaited
            // until it holds 2.
            serieRecents.MoreCommand.Execute(Assert.Single(serieRecents.ChannelDecorators));
            var episodes = await host.WaitForScreenAsync<TvSerieChannelEpisodesViewModel>();
            await WaitUntilAsync(() => episodes.ChannelDecorators.Count == 2);

            // Search: each scope answers with its own type.
            await navigation.Navigate<VodSearchViewModel, Section>(null);
            // Both search screens are opened with a null section.
            await navigation.Navigate<TvSerieSearchViewModel, Section>(null);
            var vodSearch = await host.WaitForScreenAsync<VodSearchViewModel>();
            var serieSearch = await host.WaitForScreenAsync<TvSerieSearchViewModel>();
            var messenger = host.Resolve<IMvxMessenger>();
            // Each message carries its scope in InnerViewType along with its query, and both
            // messages are published before the wait.
            messenger.Publish(new SearchItem(this) { InnerViewType = InnerViewType.VodSearch, Query = "bunny" });
            messenger.Publish(new SearchItem(this) { InnerViewType = InnerViewType.TvSerieSearch, Query = "open" });
            // "bunny" must match the one film, and "open" both episodes of Open Movie.
            await WaitUntilAsync(() => vodSearch.ChannelDecorators.Count == 1 && serieSearch.ChannelDecorators.Count == 2);
            Assert.Equal("Big Buck Bunny (2008)", vodSearch.ChannelDecorators.Single().Name);
        }

        [Fact]
        public async Task FilmTheBackendDoesNotKnowCompletesWithoutInfo()
        {
            using var host = await AppHost.StartAsync();
            // The backend knows Sintel of 2010: the year asked for must reach it.
            var stored = (await host.Resolve<IChannelCommand>().SaveAllAsync(new[] { NewChannel("Sintel (1999)", ChannelType.Vod, 0) })).Single();
            // SectionId is set only on the returned object and is not saved back.
            stored.SectionId = Guid.NewGuid();
            var decorator = host.Setup.IoCProvider.IoCConstruct<VodChannelDecorator>();
            decorator.Channel = stored;

            await LoadAsync(decorator);

            // With no match for the year 1999, neither info nor a poster is set, and the loading
            // flag still ends up false.
            Assert.Null(decorator.MovieInfo);
            Assert.False(decorator.HasPoster);
            Assert.False(decorator.IsLoading);
        }

        [Fact]
        public async Task ShowTheBackendDoesNotKnowIsTitledByItsParsedName()
        {
            using var host = await AppHost.StartAsync();
            var stored = (await host.Resolve<IChannelCommand>().SaveAllAsync(new[] { NewChannel("Unknown Show S02 E03", ChannelType.TvSerie, 0) })).Single();
            stored.SectionId = Guid.NewGuid();
            var decorator = host.Setup.IoCProvider.IoCConstruct<TvSerieChannelDecorator>();
            decorator.Channel = stored;

            await LoadAsync(decorator);

            Assert.Null(decorator.MovieInfo);
            // Without backend info, the title falls back to the parsed name, so Unknown Show S02
            // E03 gives Unknown Show.
            Assert.Equal("Unknown Show", decorator.Title);
        }
    }
}
