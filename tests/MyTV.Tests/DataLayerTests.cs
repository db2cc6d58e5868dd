using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Exceptions;
using SQLite;
using Xunit;

namespace MyTV.Tests
{
    /// <summary>
    /// The data layer as the jobs reach it: queries and commands resolved from the app's
    /// container, over a fresh database file each.
    /// </summary>
    public class DataLayerTests
    {
        private static T Resolve<T>(AppHost host) where T : class => host.Setup.IoCProvider.Resolve<T>();

        private static Channel NewChannel(string name, ChannelType type, int order = 0) =>
            new Channel { Name = name, NameRaw = name, IndexableName = name.ToLowerInvariant(), Url = $"http://streams.test/{name}", ChannelType = type, Order = order };

        private static async Task<Playlist> StorePlaylistAsync(AppHost host)
        {
            var playlist = new Playlist
            {
                Name = "Home",
                M3UUrl = "http://lists.test/home.m3u",
                Sections = new List<Section>
                {
                    new Section { Name = "News", Order = 1, Channels = new List<Channel> { NewChannel("BBC", ChannelType.Live, 2), NewChannel("CNN", ChannelType.Live, 1) } },
                    new Section { Name = "Films", Order = 0, Channels = new List<Channel> { NewChannel("Alien", ChannelType.Vod), NewChannel("Lost S01E01", ChannelType.TvSerie) } },
                },
            };
            return await Resolve<IPlaylistCommand>(host).SaveAsync(playlist);
        }

        [Fact]
        public async Task PlaylistWithSectionsAndChannelsIsReadBack()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StorePlaylistAsync(host);

            var stored = await Resolve<IPlaylistQuery>(host).GetSingleAsync(playlist.Id.Value, recursive: true);
            Assert.Equal("http://lists.test/home.m3u", stored.M3UUrl);
            Assert.Equal(new[] { "Films", "News" }, stored.Sections.Select(s => s.Name));
            Assert.Equal(new[] { "CNN", "BBC" }, stored.Sections[1].Channels.Select(c => c.Name));
            Assert.Equal(4, await Resolve<IPlaylistQuery>(host).NumberOfChannelsAsync(playlist.Id.Value));

            var sectionQuery = Resolve<ISectionQuery>(host);
            var lives = await sectionQuery.GetAllAsync(ChannelType.Live, playlistId: playlist.Id);
            Assert.Equal("News", Assert.Single(lives).Name);
            Assert.Equal(1, await sectionQuery.NumberOfChannelsAsync(stored.Sections[0].Id.Value, ChannelType.TvSerie));

            var channelQuery = Resolve<IChannelQuery>(host);
            Assert.Equal(2, (await channelQuery.GetLivesInSectionAsync(lives[0].Id.Value)).Length);
            Assert.True(await channelQuery.IsChannelInPlaylist(playlist.Id.Value, "http://streams.test/BBC"));
            Assert.Equal("Lost S01E01", Assert.Single(await channelQuery.SearchTvSeriesAsync("lost")).Name);
            Assert.Equal("BBC", (await channelQuery.GetByUrlAsync("http://streams.test/BBC", playlistId: playlist.Id)).Name);

            // A recursive delete takes the sections and channels with the playlist.
            await Resolve<IPlaylistCommand>(host).DeleteAsync(playlist.Id.Value, recursive: true);
            Assert.Null(await Resolve<IPlaylistQuery>(host).GetSingleAsync(playlist.Id.Value));
            Assert.Empty(await channelQuery.GetLivesAsync());
        }

        [Fact]
        public async Task FavouritesAreKeptPerPlaylistAndType()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StorePlaylistAsync(host);
            var channelQuery = Resolve<IChannelQuery>(host);

            var bbc = await channelQuery.GetByUrlAsync("http://streams.test/BBC");
            var alien = await channelQuery.GetByUrlAsync("http://streams.test/Alien");
            bbc.IsFavourite = true;
            alien.IsFavourite = true;
            await Resolve<IChannelCommand>(host).UpdateChannels(new[] { bbc, alien });

            Assert.Equal(2, (await channelQuery.GetFavouritesAsync(null)).Length);
            Assert.Equal("BBC", Assert.Single(await channelQuery.GetFavouritesInPlaylistAsync(playlist.Id.Value, ChannelType.Live)).Name);
            Assert.Equal(1, await channelQuery.NumberOfFavouriteChannelsAsync(playlist.Id.Value, ChannelType.Vod));
        }

        [Fact]
        public async Task RecentsKeepTheLatestUpToTheLimit()
        {
            using var host = await AppHost.StartAsync();
            await StorePlaylistAsync(host);
            var channels = (await Resolve<IChannelQuery>(host).GetAllAsync()).ToArray();
            var recentCommand = Resolve<IRecentCommand>(host);
            var recentQuery = Resolve<IRecentQuery>(host);

            foreach (var channel in channels.Take(3))
            {
                await recentCommand.AddToRecentsAsync(channel, maxNumberOfItems: 2);
            }

            var recents = (await recentQuery.GetAllAsync()).ToArray();
            Assert.Equal(new[] { channels[2].Id.ToString(), channels[1].Id.ToString() }, recents.Select(r => r.EntityUrn));
            Assert.Null(await recentQuery.GetWithChannelAsync(channels[0]));

            // A channel already in recents keeps one entry: its position is updated, then the
            // command says the record exists.
            await Assert.ThrowsAsync<RecordExistsException>(() => recentCommand.AddToRecentsAsync(channels[1], position: TimeSpan.FromMinutes(5)));
            Assert.Equal(TimeSpan.FromMinutes(5), (await recentQuery.GetWithChannelAsync(channels[1])).Position);
        }

        [Fact]
        public async Task SettingsAreReadBackAsTheirType()
        {
            using var host = await AppHost.StartAsync();
            var settingCommand = Resolve<ISettingCommand>(host);
            var settingQuery = Resolve<ISettingQuery>(host);

            Assert.Null(await settingQuery.GetBySettingTypeAsync(SettingType.Recent));
            await settingCommand.SaveAsync(new Setting { SettingType = SettingType.Recent, SettingData = new RecentSettingData { LiveNumberOfRecents = 6, VodNumberOfRecents = 3 } });

            var setting = await settingQuery.GetBySettingTypeAsync(SettingType.Recent);
            Assert.Equal(6, Assert.IsType<RecentSettingData>(setting.SettingData).LiveNumberOfRecents);

            // One setting a type: a second new one is refused.
            await Assert.ThrowsAsync<SQLiteException>(() => settingCommand.SaveAsync(new Setting { SettingType = SettingType.Recent, SettingData = new RecentSettingData() }));
        }

        [Fact]
        public async Task ProgrammesAreFoundByChannelAndTime()
        {
            using var host = await AppHost.StartAsync();
            await StorePlaylistAsync(host);
            var now = DateTime.UtcNow;
            Programme At(string title, int fromHours, int toHours) =>
                new Programme { IndexableName = "bbc", Title = title, StartDate = now.AddHours(fromHours), EndDate = now.AddHours(toHours) };
            await Resolve<IProgrammeCommand>(host).SaveAllAsync(new[] { At("Past", -48, -47), At("Now", -1, 1), At("Next", 1, 2) });
            var programmeQuery = Resolve<IProgrammeQuery>(host);

            Assert.Equal("Now", (await programmeQuery.GetCurrentProgrammeForChannelAsync("bbc")).Title);
            Assert.Equal("Next", (await programmeQuery.GetNextProgrammeForChannelAsync("bbc")).Title);
            Assert.Null(await programmeQuery.GetCurrentProgrammeForChannelAsync("cnn"));
            Assert.Equal(new[] { "cnn" }, await programmeQuery.GetIndexableNamesWithoutProgrammesAsync(now));
        }

        [Fact]
        public async Task LockedAndDownloadItemsFollowTheirState()
        {
            using var host = await AppHost.StartAsync();
            var lockedItemQuery = Resolve<ILockedItemQuery>(host);
            await Resolve<ILockedItemCommand>(host).SaveAsync(new LockedItem { EntityUrn = "section:adults" });
            Assert.True(await lockedItemQuery.IsLockedAsync("section:adults"));
            await Resolve<ILockedItemCommand>(host).DeleteByEntityUrnAsync("section:adults");
            Assert.False(await lockedItemQuery.IsLockedAsync("section:adults"));

            var downloadItemQuery = Resolve<IDownloadItemQuery>(host);
            await Resolve<IDownloadItemCommand>(host).SaveAsync(new DownloadItem { Name = "Alien", Url = "http://streams.test/Alien", DownloadStatus = DownloadStatus.Downloading, EntityUrn = "vod:alien" });
            Assert.Single(await downloadItemQuery.GetPendingsAndDownloadingsAsync());
            await Resolve<IDownloadItemCommand>(host).MarkPendingAndDownloadingAsCanceled();
            Assert.Empty(await downloadItemQuery.GetPendingsAndDownloadingsAsync());
            Assert.Equal(DownloadStatus.Cancelled, (await downloadItemQuery.GetByEntityUrnAsync("vod:alien")).DownloadStatus);
            Assert.Null(await downloadItemQuery.GetByEntityUrnAsync("vod:missing"));
        }
    }
}
