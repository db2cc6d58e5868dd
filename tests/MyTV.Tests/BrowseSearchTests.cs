using System.Linq;
using System.Threading.Tasks;
using MyTV.Core.ViewModels;
using MyTV.ServiceModel.Enums;
using Xunit;
using static MyTV.Tests.AppHost;

namespace MyTV.Tests
{
    /// <summary>
    /// Searching stored playlists as the search screens do: the search bar publishes a search
    /// item for its scope, and the scope's list shows the channels found.
    /// </summary>
    public class BrowseSearchTests
    {
        [Fact]
        public async Task SearchFromTheMenuShowsItsScopesListsWithTheChannelsFoundInTheChosenPlaylists()
        {
            using var host = await AppHost.StartAsync();
            await host.StorePlaylistAsync("Home", NewSection("All", 0, NewChannel("BBC One", ChannelType.Live), NewChannel("BBC Films", ChannelType.Vod), NewChannel("CNN", ChannelType.Live)));
            await host.StorePlaylistAsync("Away", NewSection("All", 0, NewChannel("BBC Two", ChannelType.Live)));
            var menu = await host.WaitForScreenAsync<MenuViewModel>();
            menu.SelectMenuItemCommand.Execute(menu.MenuItems.Single(m => m.Title == "Search"));
            var parent = await host.WaitForScreenAsync<SearchParentViewModel>();
            var live = await host.WaitForScreenAsync<LiveSearchViewModel>();
            var vod = await host.WaitForScreenAsync<VodSearchViewModel>();
            await host.WaitForScreenAsync<TvSerieSearchViewModel>();
            Assert.Empty(live.ChannelDecorators);

            // Over all playlists, the live scope finds only the live channels.
            parent.SearchTerm = "bbc";
            await WaitUntilAsync(() => live.ChannelDecorators.Count == 2);
            Assert.Equal(new[] { "BBC One", "BBC Two" }, live.ChannelDecorators.Select(c => c.Name).OrderBy(n => n));

            // Another scope answers in its own list and leaves the live one; a chosen playlist
            // narrows the search.
            parent.SelectedIndex = 1;
            await WaitUntilAsync(() => vod.ChannelDecorators.Count == 1);
            Assert.Equal("BBC Films", vod.ChannelDecorators.Single().Name);
            await WaitUntilAsync(() => parent.Playlists.Count == 2);
            parent.Playlists.Single(p => p.Playlist.Name == "Away").IsSelected = true;
            parent.SelectedIndex = 0;
            await WaitUntilAsync(() => live.ChannelDecorators.Count == 1);
            Assert.Equal("BBC Two", live.ChannelDecorators.Single().Name);

            // An empty query clears the results.
            parent.SearchTerm = "";
            await WaitUntilAsync(() => live.ChannelDecorators.Count == 0);

            // Typing searches on each change, one search at a time: the last text's list shows.
            parent.Playlists.Single(p => p.Playlist.Name == "Away").IsSelected = false;
            foreach (var text in new[] { "b", "bb", "bbc", "bbc ", "bbc o", "bbc", "bbc t", "bbc", "b", "", "cnn" })
            {
                parent.SearchTerm = text;
            }

            await WaitUntilAsync(() => live.ChannelDecorators.Count == 1 && live.ChannelDecorators[0].Name == "CNN");
            await Task.Delay(500);
            Assert.Equal("CNN", Assert.Single(live.ChannelDecorators).Name);
        }
    }
}
