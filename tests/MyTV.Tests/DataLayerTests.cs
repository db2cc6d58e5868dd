/*
 * Tests the app's stored data through the same query and command interfaces the app resolves:
 * playlists with their sections and channels, favourites, recents, settings, programmes, locked
 * items and downloads. Each test starts its own AppHost over a fresh data folder, and its using
 * declaration stops the app's scheduled jobs when the test ends. Most tests first store one shared
 * playlist through StoreNewsAndFilmsAsync. They then read it back through queries and change it
 * through commands, checking both the values and the order the results come in. Failures are
 * checked as exceptions that reach the caller: RecordExistsException for a repeated recent, and
 * SQLiteException for a missing table or a second setting of one type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Exceptions;
using SQLite;
using Xunit;
using static MyTV.Tests.AppHost;

namespace MyTV.Tests
{
    /// <summary>
    /// The data layer as the app reaches it: queries and commands resolved from the app's
    /// container, over a fresh database file each.
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// The Order values run against the listed order, so sorted reads show up: Films (0) comes
        /// before News (1), and within News, CNN (1) comes before BBC (2). The two non-live
        /// channels share Films, one of each type.
        /// </summary>
        private static Task<Playlist> StoreNewsAndFilmsAsync(AppHost host) =>
            host.StorePlaylistAsync("Home", NewSection("News", 1, NewChannel("BBC", ChannelType.Live, 2), NewChannel("CNN", ChannelType.Live, 1)), NewSection("Films", 0, NewChannel("Alien", ChannelType.Vod), NewChannel("Lost S01E01", ChannelType.TvSerie)));

        [Fact]
        public async Task PlaylistWithSectionsAndChannelsIsReadBack()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StoreNewsAndFilmsAsync(host);

            // The recursive read brings the sections and their channels with the playlist; the
            // checks below rely on Sections[0] being Films and Sections[1] being News.
            var stored = await host.Resolve<IPlaylistQuery>().GetSingleAsync(playlist.Id.Value, recursive: true);
            Assert.Equal("http://lists.test/home.m3u", stored.M3UUrl);
            Assert.Equal(new[] { "Films", "News" }, stored.Sections.Select(s => s.Name));
            Assert.Equal(new[] { "CNN", "BBC" }, stored.Sections[1].Channels.Select(c => c.Name));
            // All four channels of the playlist are counted, whatever their type.
            Assert.Equal(4, await host.Resolve<IPlaylistQuery>().NumberOfChannelsAsync(playlist.Id.Value));

            var sectionQuery = host.Resolve<ISectionQuery>();
            var lives = await sectionQuery.GetAllAsync(ChannelType.Live, playlistId: playlist.Id);
            Assert.Equal("News", Assert.Single(lives).Name);
            // Sections[0] is Films: it holds two channels, but only the episode is a TvSerie, so
            // the count is 1.
            Assert.Equal(1, await sectionQuery.NumberOfChannelsAsync(stored.Sections[0].Id.Value, ChannelType.TvSerie));

            var channelQuery = host.Resolve<IChannelQuery>();
            Assert.Equal(2, (await channelQuery.GetLivesInSectionAsync(lives[0].Id.Value)).Length);
            Assert.True(await channelQuery.IsChannelInPlaylist(playlist.Id.Value, "http://streams.test/BBC"));
            // The lower-case term finds the episode named "Lost S01E01", and the film is not
            // returned by the series search.
            Assert.Equal("Lost S01E01", Assert.Single(await channelQuery.SearchTvSeriesAsync("lost")).Name);
            Assert.Equal("BBC", (await channelQuery.GetByUrlAsync("http://streams.test/BBC", playlistId: playlist.Id)).Name);

            // A recursive delete takes the sections and channels with the playlist.
            await host.Resolve<IPlaylistCommand>().DeleteAsync(playlist.Id.Value, recursive: true);
            Assert.Null(await host.Resolve<IPlaylistQuery>().GetSingleAsync(playlist.Id.Value));
            // With the only playlist gone, no live channel is left in this app's store.
            Assert.Empty(await channelQuery.GetLivesAsync());

            // A database error reaches the caller instead of passing for an empty result.
            var databaseManager = host.Resolve<IDatabaseManager>();
            await Assert.ThrowsAsync<SQLiteException>(() => databaseManager.ExecuteAsync(() => databaseManager.GetReadConnection().ExecuteScalarAsync<long>("SELECT COUNT(*) FROM [Missing]")));
        }

        [Fact]
        public async Task FavouritesAreKeptPerPlaylistAndType()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StoreNewsAndFilmsAsync(host);
            var channelQuery = host.Resolve<IChannelQuery>();

            var bbc = await channelQuery.GetByUrlAsync("http://streams.test/BBC");
            var alien = await channelQuery.GetByUrlAsync("http://streams.test/Alien");
            bbc.IsFavourite = true;
            alien.IsFavourite = true;
            await host.Resolve<IChannelCommand>().UpdateChannels(new[] { bbc, alien });

            // With null, the favourites of every playlist and type are read, so both BBC and Alien
            // count.
            Assert.Equal(2, (await channelQuery.GetFavouritesAsync(null)).Length);
            // Narrowed to the playlist and the live type, only BBC is left; the Vod count below
            // finds only Alien.
            Assert.Equal("BBC", Assert.Single(await channelQuery.GetFavouritesInPlaylistAsync(playlist.Id.Value, ChannelType.Live)).Name);
            Assert.Equal(1, await channelQuery.NumberOfFavouriteChannelsAsync(playlist.Id.Value, ChannelType.Vod));
        }

        [Fact]
        public async Task RecentsKeepTheLatestUpToTheLimit()
        {
            using var host = await AppHost.StartAsync();
            await StoreNewsAndFilmsAsync(host);
            // Films and episodes count together against the limit of the channels that are not live.
            var channels = (await host.Resolve<IChannelQuery>().GetAllAsync()).Where(c => c.ChannelType != ChannelType.Live).ToArray();
            var recentCommand = host.Resolve<IRecentCommand>();
            var recentQuery = host.Resolve<IRecentQuery>();

            foreach (var channel in channels)
            {
                // With a limit of one, each add drops the earlier non-live recent, so only the
                // last channel added stays.
                await recentCommand.AddToRecentsAsync(channel, maxNumberOfItems: 1);
            }

            var recents = (await recentQuery.GetAllAsync()).ToArray();
            // A recent names its channel in EntityUrn by the channel's id as text.
            Assert.Equal(new[] { channels[1].Id.ToString() }, recents.Select(r => r.EntityUrn));
            Assert.Null(await recentQuery.GetWithChannelAsync(channels[0]));

            // A channel already in recents keeps one entry: its position is updated, then the
            // command says the record exists.
            await Assert.ThrowsAsync<RecordExistsException>(() => recentCommand.AddToRecentsAsync(channels[1], position: TimeSpan.FromMinutes(5)));
            // The position is updated before the exception is thrown, so the stored entry now
            // holds five minutes.
            Assert.Equal(TimeSpan.FromMinutes(5), (await recentQuery.GetWithChannelAsync(channels[1])).Position);
        }

        [Fact]
        public async Task SettingsAreReadBackAsTheirType()
        {
            using var host = await AppHost.StartAsync();
            var settingCommand = host.Resolve<ISettingCommand>();
            var settingQuery = host.Resolve<ISettingQuery>();

            // A fresh store has no setting of this type until one is saved.
            Assert.Null(await settingQuery.GetBySettingTypeAsync(SettingType.Recent));
            await settingCommand.SaveAsync(new Setting { SettingType = SettingType.Recent, SettingData = new RecentSettingData { LiveNumberOfRecents = 6, VodNumberOfRecents = 3 } });

            var setting = await settingQuery.GetBySettingTypeAsync(SettingType.Recent);
            // Reading back gives SettingData as a RecentSettingData with its values kept.
            Assert.Equal(6, Assert.IsType<RecentSettingData>(setting.SettingData).LiveNumberOfRecents);

            // One setting a type: a second new one is refused.
            await Assert.ThrowsAsync<SQLiteException>(() => settingCommand.SaveAsync(new Setting { SettingType = SettingType.Recent, SettingData = new RecentSettingData() }));
        }

        [Fact]
        public async Task ProgrammesAreFoundByChannelAndTime()
        {
            using var host = await AppHost.StartAsync();
            await StoreNewsAndFilmsAsync(host);
            var now = DateTime.UtcNow;
            // Builds a "bbc" programme running from fromHours to toHours after now: Past ended two
            // days ago, Now spans the present, and Next starts an hour ahead.
            Programme At(string title, int fromHours, int toHours) =>
                new Programme { IndexableName = "bbc", Title = title, StartDate = now.AddHours(fromHours), EndDate = now.AddHours(toHours) };
            await host.Resolve<IProgrammeCommand>().SaveAllAsync(new[] { At("Past", -48, -47), At("Now", -1, 1), At("Next", 1, 2) });
            var programmeQuery = host.Resolve<IProgrammeQuery>();

            // The current programme is the one around now, and the next is the one starting after
            // it; Past is neither.
            Assert.Equal("Now", (await programmeQuery.GetCurrentProgrammeForChannelAsync("bbc")).Title);
            Assert.Equal("Next", (await programmeQuery.GetNextProgrammeForChannelAsync("bbc")).Title);
            Assert.Null(await programmeQuery.GetCurrentProgrammeForChannelAsync("cnn"));
            // Only cnn is named: bbc has programmes at now, and the film and the episode are not
            // listed even though they have no programmes.
            Assert.Equal(new[] { "cnn" }, await programmeQuery.GetIndexableNamesWithoutProgrammesAsync(now));
        }

        [Fact]
        public async Task LockedAndDownloadItemsFollowTheirState()
        {
            using var host = await AppHost.StartAsync();
            var lockedItemQuery = host.Resolve<ILockedItemQuery>();
            // Items are locked by their EntityUrn string alone.
            await host.Resolve<ILockedItemCommand>().SaveAsync(new LockedItem { EntityUrn = "section:adults" });
            Assert.True(await lockedItemQuery.IsLockedAsync("section:adults"));
            await host.Resolve<ILockedItemCommand>().DeleteByEntityUrnAsync("section:adults");
            Assert.False(await lockedItemQuery.IsLockedAsync("section:adults"));

            var downloadItemQuery = host.Resolve<IDownloadItemQuery>();
            await host.Resolve<IDownloadItemCommand>().SaveAsync(new DownloadItem { Name = "Alien", Url = "http://streams.test/Alien", DownloadStatus = DownloadStatus.Downloading, EntityUrn = "vod:alien" });
            // A Downloading item counts among the pendings and downloadings.
            Assert.Single(await downloadItemQuery.GetPendingsAndDownloadingsAsync());
            await host.Resolve<IDownloadItemCommand>().MarkPendingAndDownloadingAsCanceled();
            Assert.Empty(await downloadItemQuery.GetPendingsAndDownloadingsAsync());
            // Cancelling changes the status but keeps the item, which is still found by its urn;
            // an unknown urn gives null.
            Assert.Equal(DownloadStatus.Cancelled, (await downloadItemQuery.GetByEntityUrnAsync("vod:alien")).DownloadStatus);
            Assert.Null(await downloadItemQuery.GetByEntityUrnAsync("vod:missing"));
        }
    }
}
