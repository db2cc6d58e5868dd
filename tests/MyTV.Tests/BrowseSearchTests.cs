using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Enums;
using MyTV.Core.Models;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Xunit;

namespace MyTV.Tests
{
    /// <summary>
    /// Searching stored playlists as the search screens do: the search bar publishes a search
    /// item for its scope, and the scope's list shows the channels found.
    /// </summary>
    public class BrowseSearchTests
    {
        private static T Resolve<T>(AppHost host) where T : class => host.Setup.IoCProvider.Resolve<T>();

        private static async Task<Playlist> StorePlaylistAsync(AppHost host, string name, params (string Name, ChannelType Type)[] channels)
        {
            var playlist = new Playlist
            {
                Name = name,
                M3UUrl = $"http://lists.test/{name}.m3u",
                Sections = new List<Section>
                {
                    new Section { Name = "All", Channels = channels.Select(c => new Channel { Name = c.Name, NameRaw = c.Name, IndexableName = c.Name.ToLowerInvariant(), Url = $"http://streams.test/{name}/{c.Name}", ChannelType = c.Type }).ToList() },
                },
            };
            return await Resolve<IPlaylistCommand>(host).SaveAsync(playlist);
        }

        private static async Task<T> WaitForScreenAsync<T>(AppHost host)
        {
            await host.WaitForScreenAsync<T>();
            return host.Setup.Presenter.Stack.OfType<T>().Single();
        }

        private static Task WaitUntilAsync(Func<bool> condition) => AppHost.WaitUntilAsync(condition);

        [Fact]
        public async Task LiveSearchShowsTheLiveChannelsFoundInTheChosenPlaylistsOfItsScopeOnly()
        {
            using var host = await AppHost.StartAsync();
            var home = await StorePlaylistAsync(host, "Home", ("BBC One", ChannelType.Live), ("BBC Films", ChannelType.Vod), ("CNN", ChannelType.Live));
            var away = await StorePlaylistAsync(host, "Away", ("BBC Two", ChannelType.Live));
            await Resolve<IMvxNavigationService>(host).Navigate<LiveSearchViewModel, Section>(null);
            var search = await WaitForScreenAsync<LiveSearchViewModel>(host);
            Assert.Empty(search.ChannelDecorators);
            var messenger = Resolve<IMvxMessenger>(host);

            // Over all playlists, only the live channels are found.
            messenger.Publish(new SearchItem(this) { InnerViewType = InnerViewType.LiveSearch, Query = "bbc" });
            await WaitUntilAsync(() => search.ChannelDecorators.Count == 2);
            Assert.Equal(new[] { "BBC One", "BBC Two" }, search.ChannelDecorators.Select(c => c.Name).OrderBy(n => n));

            // A search of another scope leaves the list; one of a chosen playlist narrows it.
            messenger.Publish(new SearchItem(this) { InnerViewType = InnerViewType.VodSearch, Query = "cnn" });
            messenger.Publish(new SearchItem(this) { InnerViewType = InnerViewType.LiveSearch, Query = "bbc", Playlists = new List<Playlist> { away } });
            await WaitUntilAsync(() => search.ChannelDecorators.Count == 1);
            Assert.Equal("BBC Two", search.ChannelDecorators.Single().Name);

            // An empty query clears the results.
            messenger.Publish(new SearchItem(this) { InnerViewType = InnerViewType.LiveSearch, Query = "" });
            await WaitUntilAsync(() => search.ChannelDecorators.Count == 0);

            // Typing searches on each change, one search at a time: the last text's list shows.
            foreach (var text in new[] { "b", "bb", "bbc", "bbc ", "bbc o", "bbc", "bbc t", "bbc", "b", "", "cnn" })
            {
                messenger.Publish(new SearchItem(this) { InnerViewType = InnerViewType.LiveSearch, Query = text });
            }

            await WaitUntilAsync(() => search.ChannelDecorators.Count == 1 && search.ChannelDecorators[0].Name == "CNN");
            await Task.Delay(500);
            Assert.Equal("CNN", Assert.Single(search.ChannelDecorators).Name);
        }
    }
}
