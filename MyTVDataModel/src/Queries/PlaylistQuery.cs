/*
 * Reads playlists from DbPlaylist and, when recursive is asked for, builds the tree: each playlist
 * gets its ordered sections, and each section gets its ordered channels, through
 * LoadSectionsAsync. The GetSingleAsync and GetAllAsync overrides take the base result first and
 * then add the tree, and GetByTicketIdAsync does the same after its own query. The other methods
 * count, join channel to playlist, filter by processing state or fetch by ids, and return flat
 * playlists without sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel.Enums;
using ServiceModel=MyTV.ServiceModel; 

namespace MyTV.DataModel.Queries
{
    public class PlaylistQuery : BaseQuery<ServiceModel.Playlist,DbPlaylist>, IPlaylistQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        public PlaylistQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
        {
            this.mapper = mapper;
            this.databaseManager = databaseManager;
        }

        /// <summary>
        /// Recursive reads fill each playlist's sections and their channels.
        /// </summary>
        public override async Task<ServiceModel.Playlist> GetSingleAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
        {
            var playlist = await base.GetSingleAsync(id, cancellationToken, recursive).ConfigureAwait(false);
            // The null check must come first because LoadSectionsAsync reads playlist.Id.Value. A
            // missing playlist returns null without further queries.
            return recursive && playlist != null ? await LoadSectionsAsync(playlist).ConfigureAwait(false) : playlist;
        }

        public override async Task<IEnumerable<ServiceModel.Playlist>> GetAllAsync(CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
        {
            var playlists = (await base.GetAllAsync(cancellationToken, recursive).ConfigureAwait(false)).ToArray();
            // When recursive is false the loop runs over an empty array. Otherwise it fills, in
            // place, the same instances that ToArray fixed above and that are returned.
            foreach (var playlist in recursive ? playlists : Array.Empty<ServiceModel.Playlist>())
            {
                // Playlists are loaded one after another, each costing one section query plus one
                // channel query per section.
                await LoadSectionsAsync(playlist).ConfigureAwait(false);
            }
            return playlists;
        }

        /// <summary>
        /// The token is checked once, before the query starts. A cancel after that point does not
        /// stop the query.
        /// </summary>
        public async Task<ServiceModel.Playlist> GetByTicketIdAsync(string ticketId, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var playlist = ((await databaseManager.GetReadConnection().QueryAsync<DbPlaylist>("SELECT * FROM [DbPlaylist] WHERE [TicketId] = ?", ticketId).ConfigureAwait(false)).FirstOrDefault());
            if (playlist is null)
            {
                return null;
            }
            return recursive ? await LoadSectionsAsync(mapper.Map<ServiceModel.Playlist>((playlist))).ConfigureAwait(false) : mapper.Map<ServiceModel.Playlist>((playlist));
        }

        public async Task<ServiceModel.Playlist> GetByChannelAsync(Guid channelId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The joins go from the channel to its section and then to that section's playlist, so
            // a channel id that sits in no section gives no row.
            var item = (await databaseManager.GetReadConnection().QueryAsync<DbPlaylist>("SELECT [DbPlaylist].* FROM [DbPlaylist] JOIN [DbSection] ON [DbSection].[PlaylistId] = [DbPlaylist].[Id] JOIN [DbChannel] ON [DbChannel].[SectionId] = [DbSection].[Id] WHERE [DbChannel].[Id] = ?",channelId).ConfigureAwait(false)).FirstOrDefault();
            // No matching row yields null instead of an exception.
            return item is DbPlaylist playlist ? mapper.Map<ServiceModel.Playlist>(playlist) : default;
        }

        public Task<int> NumberOfChannelsAsync(Guid playlistId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Counts channels across all sections of the playlist. A playlist with no sections, or
            // an unknown id, gives 0.
            return databaseManager.GetReadConnection().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM [DbChannel] JOIN [DbSection] ON [DbSection].[Id] = [DbChannel].[SectionId] WHERE [DbSection].[PlaylistId] = ?", playlistId);
        }

        public Task<int> NumberOfPlaylistsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return databaseManager.GetReadConnection().Table<DbPlaylist>().CountAsync();
        }

        /// <summary>
        /// Playlists left in a processing state, for one by an app that stopped while it reloaded
        /// them.
        /// </summary>
        public async Task<ServiceModel.Playlist[]> GetAllPendingAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // NOT IN keeps every state except None and Error. A row whose state is NULL fails NOT
            // IN in SQL and is left out.
            return (await databaseManager.GetReadConnection().QueryAsync<DbPlaylist>("SELECT * FROM [DbPlaylist] WHERE [PlaylistProcessingState] NOT IN (?, ?)", PlaylistProcessingState.None, PlaylistProcessingState.Error).ConfigureAwait(false)).Select(mapper.Map<ServiceModel.Playlist>).ToArray();
        }

        public async Task<ServiceModel.Playlist[]> GetManyByPlaylistsAsync(Guid[] playlistIds)
        {
            // One placeholder per id keeps the values bound as parameters, so three ids give "?,
            // ?, ?". The ids are passed in the same order, so the two lists must stay aligned.
            var idsStringValue = string.Join(", ", playlistIds.Select(r => "?"));
            // Cast<object> boxes each Guid so the ids can fill the object parameter array, because
            // a Guid[] cannot be passed as object[] directly.
            return (await databaseManager.GetReadConnection().QueryAsync<DbPlaylist>($"SELECT * FROM [DbPlaylist] WHERE [Id] in ({idsStringValue})", playlistIds.Cast<object>().ToArray()).ConfigureAwait(false)).Select(mapper.Map<ServiceModel.Playlist>).ToArray();
        }

        /// <summary>
        /// Fills the playlist's sections, in their order, each with its channels.
        /// </summary>
        private async Task<ServiceModel.Playlist> LoadSectionsAsync(ServiceModel.Playlist playlist)
        {
            var connection = databaseManager.GetReadConnection();
            // Id is read as Value, so a playlist without an id throws InvalidOperationException
            // here, before any query runs.
            var playlistId = playlist.Id.Value;
            // Sections are sorted by their Order column and mapped right away, so the loop works
            // on service Section objects.
            var sections = (await connection.Table<DbSection>().Where(s => s.PlaylistId == playlistId).OrderBy(s => s.Order).ToListAsync().ConfigureAwait(false)).Select(mapper.Map<ServiceModel.Section>).ToList();
            foreach (var section in sections)
            {
                var sectionId = section.Id.Value;
                // Runs one query per section, also sorted by Order. The connection obtained above
                // serves every query of this load.
                var channels = await connection.Table<DbChannel>().Where(c => c.SectionId == sectionId).OrderBy(c => c.Order).ToListAsync().ConfigureAwait(false);
                section.Channels = channels.Select(mapper.Map<ServiceModel.Channel>).ToList();
                // Each section points back to its playlist while the playlist lists its sections,
                // so the object graph has a cycle.
                section.Playlist = playlist;
            }
            // Assigning replaces any sections the playlist held before, so loading twice does not
            // add duplicates.
            playlist.Sections = sections;
            return playlist;
        }

    }
}
