using System;
using System.Linq;
using System.Threading.Tasks;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Exceptions;
using Xunit;
using static MyTV.Tests.AppHost;

namespace MyTV.Tests
{
    /// <summary>
    /// The favourites and recents screens over a stored playlist, driven as their screens do.
    /// </summary>
    public class BrowseFavouritesRecentsTests
    {
        private static async Task<Channel[]> StoreChannelsAsync(AppHost host)
        {
            await host.StorePlaylistAsync("Home", NewSection("All", 0, NewChannel("BBC", ChannelType.Live), NewChannel("CNN", ChannelType.Live), NewChannel("Alien", ChannelType.Vod)));
            var query = host.Resolve<IChannelQuery>();
            return new[] { await query.GetByUrlAsync("http://streams.test/BBC"), await query.GetByUrlAsync("http://streams.test/CNN"), await query.GetByUrlAsync("http://streams.test/Alien") };
        }

        [Fact]
        public async Task LiveFavouritesListTheMarkedLiveChannelsAndDeletingTheLastClosesTheScreen()
        {
            using var host = await AppHost.StartAsync();
            var channels = await StoreChannelsAsync(host);
            foreach (var channel in channels)
            {
                channel.IsFavourite = true;
            }
            await host.Resolve<IChannelCommand>().UpdateChannels(channels);

            var menu = await host.WaitForScreenAsync<MenuViewModel>();
            menu.SelectMenuItemCommand.Execute(menu.MenuItems.Single(m => m.Title == "Favourites"));
            var favourites = await host.WaitForScreenAsync<LiveFavoritesViewModel>();
            Assert.Equal(new[] { "BBC", "CNN" }, favourites.Favorites.Select(c => c.Name));
            Assert.True(favourites.LoadingViewModel.HasItems);

            // Editing, then deleting one, unmarks it in the store and takes it off the list.
            favourites.StartEditingCommand.Execute();
            Assert.True(favourites.IsEditing);
            await favourites.DeleteCommand.ExecuteAsync(favourites.Favorites[0]);
            Assert.False((await host.Resolve<IChannelQuery>().GetByUrlAsync("http://streams.test/BBC")).IsFavourite);
            await WaitUntilAsync(() => favourites.Favorites.Select(c => c.Name).SequenceEqual(new[] { "CNN" }));

            // With the last one deleted the screen closes itself.
            await favourites.DeleteCommand.ExecuteAsync(favourites.Favorites[0]);
            await WaitUntilAsync(() => !favourites.LoadingViewModel.HasItems);
            await WaitUntilAsync(() => !host.Setup.Presenter.Stack.OfType<LiveFavoritesViewModel>().Any());
        }

        [Fact]
        public async Task LiveRecentsListTheWatchedLiveChannelsLatestFirstWithinTheLimit()
        {
            using var host = await AppHost.StartAsync();
            var channels = await StoreChannelsAsync(host);
            var recents = host.Resolve<IRecentCommand>();
            await recents.AddToRecentsAsync(channels[0], maxNumberOfItems: 2);
            await recents.AddToRecentsAsync(channels[1], maxNumberOfItems: 2);

            // The film counts against its own kind's limit, so it drops no live recent, and it is
            // a recent of the VOD list, not of the live one.
            await recents.AddToRecentsAsync(channels[2], maxNumberOfItems: 2);
            var menu = await host.WaitForScreenAsync<MenuViewModel>();
            menu.SelectMenuItemCommand.Execute(menu.MenuItems.Single(m => m.Title == "Recently watched"));
            var live = await host.WaitForScreenAsync<LiveRecentsViewModel>();
            await WaitUntilAsync(() => live.ChannelDecorators.Select(c => c.Name).SequenceEqual(new[] { "CNN", "BBC" }));

            // Watching BBC again makes it the latest; the open list follows.
            await Assert.ThrowsAsync<RecordExistsException>(() => recents.AddToRecentsAsync(channels[0], maxNumberOfItems: 2));
            await WaitUntilAsync(() => live.ChannelDecorators.Select(c => c.Name).SequenceEqual(new[] { "BBC", "CNN" }));

            // A live channel past the live limit drops the oldest live recent (CNN), not the film.
            var sky = (await host.Resolve<IChannelCommand>().SaveAllAsync(new[] { NewChannel("Sky", ChannelType.Live) })).Single();
            await recents.AddToRecentsAsync(sky, maxNumberOfItems: 2);
            await WaitUntilAsync(() => live.ChannelDecorators.Select(c => c.Name).SequenceEqual(new[] { "Sky", "BBC" }));
            Assert.Contains(channels[2].Id.ToString(), (await host.Resolve<IRecentQuery>().GetAllAsync()).Select(r => r.EntityUrn));
        }
    }
}
